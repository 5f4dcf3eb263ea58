/*
 * Builds GameAnalytics event names and values from game state and sends them. Stage results enter
 * through SendEvent_StageFinish, which splits into a win path and a lose path. Each path sends a
 * progression event, design events describing the deck, spells and units used, and resource events
 * for stars and bolts earned. Tutorial, upgrade and unlock events use the same helpers: names are
 * colon-joined tokens from CreateDesignEventName, numbers are zero-padded by PaddedString, and
 * entity types map to item ids through a static table built once. Several paths read
 * WorldModel.Instance.Result and StandalonePlayer.Instance directly, so they report whatever those
 * singletons hold at call time.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Root;
using System.Text;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;

//
// 우리 게임에서 GameAnalytics 를 이용해서 빅데이터 수집하는 
// 코드들이 여기 모여 있다.
//
namespace Assets.Game.Util {
  class AnalyticsHelper {
    /// <summary>
    /// Currency names used in resource events: bolts are the money currency and stars are the stage
    /// star currency.
    /// </summary>
    public const string Currency_Money = "bolt";
    public const string Currency_Star = "star";

    /// <summary>
    /// Maps playable troops, the player tower and spells to the item id strings used in resource
    /// and design events; it is filled once by the static constructor and only read afterwards.
    /// </summary>
    private static readonly EntityDictionary<string> entityItemIdTable;
    static AnalyticsHelper() {
      // The flags limit the dictionary to player troops, player towers and spells; troops and the
      // tower are keyed by EntityType directly, spells through the types resolved by
      // NameEntityTypeTable.
      var entItemIdTable = new EntityDictionary<string>(
        EntityDictionaryFlag.PlayerTroops |
        EntityDictionaryFlag.PlayerTowers |
        EntityDictionaryFlag.Spells);
      entItemIdTable[EntityType.Tower01] = "tower";
      entItemIdTable[EntityType.TroopBase01] = "rascal";
      entItemIdTable[EntityType.TroopBase02] = "wimbledon";
      entItemIdTable[EntityType.TroopBase03] = "vbot";
      entItemIdTable[EntityType.TroopBase04] = "hammerkart";
      entItemIdTable[EntityType.TroopBase05] = "bomber";
      entItemIdTable[EntityType.TroopBase06] = "masterli";

      var nameTable = NameEntityTypeTable.Instance;
      entItemIdTable[nameTable.Spell_Fireball] = "fireball";
      entItemIdTable[nameTable.Spell_Lightning] = "lightning";
      entItemIdTable[nameTable.Spell_Relocate] = "relocate";
      entItemIdTable[nameTable.Spell_GearBoost] = "gearboost";
      entItemIdTable[nameTable.Spell_Rage] = "rage";
      entItemIdTable[nameTable.Spell_Heal] = "heal";
      // The field is assigned only after every entry is set, so it never holds a partly filled
      // table.
      entityItemIdTable = entItemIdTable;
    }

    public static string ItemId_Entity(EntityType t) {
      return entityItemIdTable[t];
    }    

    /// <summary>
    /// Turns an upgrade level into a two-digit item type, e.g. lv 3 gives "upgrade_03".
    /// </summary>
    public static string ItemType_Upgrade(int lv) {
      return PaddedString("upgrade_", lv, 2);
    }

    /// <summary>
    /// Returns the one-based number of the last cleared world stage: an index of 4 in the world
    /// stage list returns 5.
    /// </summary>
    public static int LastStageNum() {
      var model = HistoryDatabase.Instance.Model;
      var stagekey = model.LastClearedWorldStageKey;
      var index = StageKeyList.WorldStage.GetIndex(stagekey);
      var lv = index + 1;
      return lv;
    }
    

    /// <summary>
    /// Names a normal stage by its one-based position in the world stage list, padded to three
    /// digits (index 4 gives "stage_005"); other stages use their own StageName.
    /// </summary>
    public static string StageName(StageKey stagekey) {
      if (stagekey.IsNormal()) {
        var idx = StageKeyList.WorldStage.GetIndex(stagekey);
        return PaddedString("stage_", idx + 1, 3);
      } else {
        return stagekey.StageName;
      }
    }

    /// <summary>
    /// Encodes the three star conditions as digits in order, e.g. (true, false, true) gives
    /// "star_101".
    /// </summary>
    public static string Event_Star(bool a, bool b, bool c) {
      var sb = new StringBuilder();
      sb.Append("star_");
      bool[] bools = { a, b, c };
      foreach (var v in bools) {
        if (v) {
          sb.Append(1);
        } else {
          sb.Append(0);
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Records bolts earned as a Source resource event, with "complete" or "fail" as the item type
    /// and the stage name as the item id; zero or negative amounts send nothing.
    /// </summary>
    static void SendEvent_GainMoney(StageKey key, int amount, WinLoseType winlose) {
      if (amount <= 0) { return; }
      var evt = WinLoseTypeExtensions.ToEvent(winlose);
      GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
        GameAnalyticsSDK.GAResourceFlowType.Source,
        Currency_Money, amount, evt, StageName(key));
    }

    public static void SendEvent_TutorialStart(Phase phase) {
      var tokens = new []{ "tutorial", phase.key, "start" };
      var eventName = CreateDesignEventName(tokens);
      GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
    }

    public static void SendEvent_TutorialStep(Phase phase, int step) {
      // The step is padded to three digits, so step 7 produces a name ending in ":stage_007".
      var tokens = new[] { "tutorial", phase.key, PaddedString("stage_", step, 3) };
      var eventName = CreateDesignEventName(tokens);
      GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
    }

    public static void SendEvent_TutotiralComplete(Phase phase) {
      var tokens = new[] { "tutorial", phase.key, "complete" };
      var eventName = CreateDesignEventName(tokens);
      GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
    }

    /// <summary>
    /// Any result that is not a win, including one with neither flag set, is reported through the
    /// lose path.
    /// </summary>
    public static void SendEvent_StageFinish(CombatResult result) {
      if (result.IsCombatWin) {
        SendEvent_StageWin(result);
      } else if (result.IsCombatLose) {
        SendEvent_StageLose(result.Key, result.PlayTime);
      } else {
        SendEvent_StageLose(result.Key, result.PlayTime);
      }
    }

    /// <summary>
    /// Reports a failed progression and the finish design events, then the kill gold taken from
    /// WorldModel.Instance.Result rather than from a passed-in result.
    /// </summary>
    public static void SendEvent_StageLose(StageKey stagekey, float playtime) {
      SendProgressionEvent_Stage(stagekey, playtime, WinLoseType.Lose);
      SendDesginEvent_StageFinish(stagekey, WinLoseType.Lose);      

      // 패배했을 경우에도 클리어한 보상을 지급해 줍니다
      var model = WorldModel.Instance;
      var result = model.Result;
      var goldReward = result.CalcGoldReward_Kill();
      SendEvent_GainMoney(stagekey, goldReward, WinLoseType.Lose);        
    }

    /// <summary>
    /// The win path sends, in order: a completed progression, the finish design events, the
    /// star-pattern design event, then stars and bolts as Source resources.
    /// </summary>
    static void SendEvent_StageWin(CombatResult result) {
      SendProgressionEvent_Stage(result.Key, result.PlayTime, WinLoseType.Win);
      SendDesginEvent_StageFinish(result.Key, WinLoseType.Win);
      SendDesignEvent_StageWin(result.Key);

      // star
      var star = result.NewStarCount;
      // Only newly earned stars are reported, so a result with a NewStarCount of 0 sends no star
      // event.
      if (star > 0) {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
          GameAnalyticsSDK.GAResourceFlowType.Source,
          Currency_Star, star, "complete", StageName(result.Key));
      }

      // reward
      var reward = result.GoldReward;
      SendEvent_GainMoney(result.Key, reward, WinLoseType.Win);
    }

    /// <summary>
    /// Playtime is truncated to whole seconds (93.7 becomes 93); an outcome that maps to Undefined
    /// returns before anything is sent.
    /// </summary>
    static void SendProgressionEvent_Stage(StageKey key, float playtime, WinLoseType winlose) {
      var param = WinLoseTypeExtensions.ToProgressionStatus(winlose);
      if (param == GameAnalyticsSDK.GAProgressionStatus.Undefined) {
        return;
      }

      var stageName = StageName(key);
      var seconds = (int)playtime;
      GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
        param, stageName, seconds);
    }

    public static void SendEvent_StageStart(StageKey stagekey) {
      var stageName = StageName(stagekey);
      GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
        GameAnalyticsSDK.GAProgressionStatus.Start, stageName, 0);
    }


    //
    // 강화. 강화하면 unlock 해 주도록 하자.
    // 강화는 비용이 있다.
    //
    public static void SendEvent_Upgrade(EntityType enttype, int lv, int cost) {
      var name = AnalyticsHelper.ItemId_Entity(enttype);
      // The cost is sent as a Sink of bolts with the item type upgrade_NN; the unlock event
      // follows whether or not anything was paid.
      if (cost > 0) {
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
          GameAnalyticsSDK.GAResourceFlowType.Sink,
          Currency_Money, cost, AnalyticsHelper.ItemType_Upgrade(lv), name);
      }
      SendEvent_Unlock(enttype, lv);
    }
    //
    // Unlock. 한 번 unlock -> 영구히 사용 가능.
    //
    public static void SendEvent_Unlock(EntityType enttype, int lv) {
      var name = AnalyticsHelper.ItemId_Entity(enttype);
      // Produces names such as unlock:rascal:stage_003 for level 3, and sends the last cleared
      // world stage number as the event value.
      var tokens = new[] { "unlock", name, PaddedString("stage_", lv, 3) };
      var eventName = CreateDesignEventName(tokens);

      var worldStageNum = LastStageNum();
      GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, worldStageNum);
    }

    /// <summary>
    /// Formats num with no decimals and left-pads it with zeros to pad characters, so ("stage_", 7,
    /// 3) gives "stage_007"; longer numbers are not cut, and N0 inserts the current culture's group
    /// separator for values of 1000 or more.
    /// </summary>
    static string PaddedString(string prefix, int num, int pad) {
      string numString = num.ToString("N0").PadLeft(pad, '0');
      StringBuilder sb = new StringBuilder();
      sb.Append(prefix);
      sb.Append(numString);
      return sb.ToString();
    }

    /// <summary>
    /// Maps the win/lose outcome to a GameAnalytics progression status and to the "complete"/"fail"
    /// event token; any other value asserts and returns Undefined or "null".
    /// </summary>
    class WinLoseTypeExtensions : Assets.QuaneRio.EnumExtensions<WinLoseType> {
      public static GameAnalyticsSDK.GAProgressionStatus ToProgressionStatus(WinLoseType t) {
        switch (t) {
          case WinLoseType.Win:
            return GameAnalyticsSDK.GAProgressionStatus.Complete;
          case WinLoseType.Lose:
            return GameAnalyticsSDK.GAProgressionStatus.Fail;
          default:
            Debug.Assert(false, "do not reach");
            return GameAnalyticsSDK.GAProgressionStatus.Undefined;
        }
      }
      public static string ToEvent(WinLoseType t) {
        switch (t) {
          case WinLoseType.Win:
            return "complete";
          case WinLoseType.Lose:
            return "fail";
          default:
            Debug.Assert(false, "do not reach");
            return "null";
        }
      }
    }
    enum WinLoseType {
      Win,
      Lose
    }
    /// <summary>
    /// Reads the star conditions from WorldModel.Instance.Result and sends a name such as
    /// stage_005:complete:star_110.
    /// </summary>
    static void SendDesignEvent_StageWin(StageKey stagekey) {
      var result = WorldModel.Instance.Result;
      Debug.Assert(result.StarReward > 0, "이겼는데 별이 없진 않을거다");
      var evt = AnalyticsHelper.Event_Star(result.Star_1_Condition, result.Star_2_Condition, result.Star_3_Condition);
      var name = AnalyticsHelper.StageName(stagekey);

      var tokens = new[] { name, "complete", evt };
      var eventName = CreateDesignEventName(tokens);

      GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
    }

    

    /// <summary>
    /// Sends per-stage design events tagged with win or lose: the total deck level, one event for
    /// each spell card held, one event for each troop type with its use count, and the gear level.
    /// </summary>
    static void SendDesginEvent_StageFinish(StageKey stagekey, WinLoseType winlose) {
      var playerconfig = LaunchableStageRegistry.Current.PlayerConfig;

      var winlose_str = WinLoseTypeExtensions.ToEvent(winlose);

      var model = WorldModel.Instance;

      var player = StandalonePlayer.Instance;

      var troopDeck = player.troopDeck;

      // 유닛 덱 전체 레벨
      var stagename = StageName(stagekey);
      // The deck level sums the troop deck's current level and the level of every troop card the
      // player has, e.g. deck 2 plus cards at levels 3 and 4 gives 9; types with no card come back
      // with EntType None and are skipped.
      int deckLevel = 0;
      deckLevel += troopDeck.CurrentLevel;
      foreach (var type in EntityTypeExtensions.PlayerTroopUnitTypes) {
        var card = player.FindTroopEntityCard(type);
        if (card.EntType != EntityType.None) {
          deckLevel += card.Level;
        }
      }
      var tokens = new[] { stagename, winlose_str, "deck" };
      var deckEventName = CreateDesignEventName(tokens);
      GameAnalyticsSDK.GameAnalytics.NewDesignEvent(deckEventName, deckLevel); 

      // 덱에 있는 스펠들
      foreach (var type in EntityTypeExtensions.SpellUnitTypes) {
        var card = player.FindSpellEntityCard(type);
        if (card.EntType == EntityType.None) { continue; }
        var tokens_spell = new[] { stagename, winlose_str, "spell", AnalyticsHelper.ItemId_Entity(type) };
        var spellEventName = CreateDesignEventName(tokens_spell);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(spellEventName);
      }

      // 사용한 troop 개수
      foreach (var type in EntityTypeExtensions.PlayerTroopUnitTypes) {
        var usedCount = player.GetUsedCount(type);
        var tokens_troop = new[] { stagename, winlose_str, "unit", AnalyticsHelper.ItemId_Entity(type) };
        var troopEventName = CreateDesignEventName(tokens_troop);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(troopEventName, usedCount);
      }

      // troop dek - gear 의 현재 레벨
      var tokens_gear = new[] { stagename, winlose_str, "gear" };
      var gearLvName = CreateDesignEventName(tokens_gear);
      var gearLv = troopDeck.CurrentLevel;
      GameAnalyticsSDK.GameAnalytics.NewDesignEvent(gearLvName, gearLv);
    }



    /// <summary>
    /// Joins the tokens with colons and adds no trailing separator, so {"tutorial", key, "start"}
    /// gives tutorial:key:start.
    /// </summary>
    public static string CreateDesignEventName(string[] tokens) {
      var sb = new StringBuilder();
      for (int i = 0; i < tokens.Length; i++) {
        sb.Append(tokens[i]);
        if (i < tokens.Length - 1) {
          sb.Append(":");
        }
      }
      return sb.ToString();
    }
  }
}
