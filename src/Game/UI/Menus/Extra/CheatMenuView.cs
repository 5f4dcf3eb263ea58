/*
 * Developer cheat panel that edits saved player data directly. It can add or remove money, add
 * play and clear counts on every world stage, and set all clear counts to zero or one. It can also
 * restart at the first scene, or wipe the player, history and tutorial databases and refill them
 * from dummy data set in the inspector. Initialize wires each button to its handler. Money changes
 * and stage unlocks report their result in a modal popup spawned through the UI manager of the
 * base view, and money changes also refresh the money button labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.QuaneRio.UI;
using Assets.Game.Core;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.UI.Popups;
using Assets.Game.UI.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.Extra
{
    /// <summary>
    /// Groups fields whose names start with settings_ under a settings category in the Vexe
    /// inspector, which picks up settings_dummyData.
    /// </summary>
    [DefineCategory("settings", Pattern = "^settings_")]
    public class CheatMenuView : AbstractDevMenuView
    {
        /// <summary>
        /// Values that FillDummyData writes after resetting the databases.
        /// </summary>
        [Serializable]
        public class DummyDataSettings
        {
            [Serializable]
            public class StarInfo
            {
                public bool star1 = true;
                public bool star2 = true;
                public bool star3 = true;
            }

            public int money = 3455;
            public int towerLevel = 1;
            /// <summary>
            /// Entry i is the level of troop type i + 1, so the default gives type 1 level 2, types
            /// 2 to 4 level 1, and types 5 and 6 level 0.
            /// </summary>
            public int[] troopLevels = { 2, 1, 1, 1, 0, 0 };
            /// <summary>
            /// Entry i sets the stars of the i-th world stage key, so it must not have more entries
            /// than there are world stages, because FillDummyData indexes the key list by i.
            /// </summary>
            public StarInfo[] clearedStages;
            /// <summary>
            /// Spell types the player owns at level 1; every other spell type is written at level
            /// 0.
            /// </summary>
            public EntityType[] spells;
        }

        private class StageRow
        {
            public string stage;
            public bool star1;
            public bool star2;
            public bool star3;

            /// <summary>
            /// Builds a row for the named stage with all three stars set.
            /// </summary>
            public static StageRow ClearedRow(string stagename)
            {
                return new StageRow { stage = stagename, star1 = true, star2 = true, star3 = true };
            }
        }

        [SerializeField]
        private DummyDataSettings settings_dummyData;
        public Button moneyPlusButton;
        public Button moneyMinusButton;
        public Button unlockAllStageButton;
        public Button setClearCountZeroButton;
        public Button setClearCountOneButton;
        public Button dummyDataButton;
        public Button restartButton;


        public override void Initialize(UIManager uimgr)
        {
            base.Initialize(uimgr);
            // The two money buttons are required because UpdateButtonText writes their labels at
            // the end of Initialize; the other buttons are optional and are skipped when not
            // assigned.
            Debug.Assert(moneyPlusButton != null);
            moneyPlusButton.onClick.AddListener(OnPlusMoney);

            Debug.Assert(moneyMinusButton != null);
            moneyMinusButton.onClick.AddListener(OnMinusMoney);

            if (unlockAllStageButton != null)
            {
                unlockAllStageButton.onClick.AddListener(OnUnlockAllStage);
            }

            if (setClearCountZeroButton != null)
            {
                setClearCountZeroButton.onClick.AddListener(() => OnSetClearCount(0));
            }

            if (setClearCountOneButton != null)
            {
                setClearCountOneButton.onClick.AddListener(() => OnSetClearCount(1));
            }

            if (dummyDataButton != null)
            {
                dummyDataButton.onClick.AddListener(FillDummyData);
            }

            if (restartButton != null)
            {
                restartButton.onClick.AddListener(() =>
                {
                    var facade = SceneReplacer.Instance.CreateFacade();
                    facade.TransitFirstScene(false);
                });
            }

            UpdateButtonText();
        }

        private void FillDummyData()
        {
            // All three databases are reset first so the dummy values replace the saved state
            // instead of adding to it, and each database is saved after its own section is
            // written.
            PlayerPersistentDatabase.Instance.Reset();
            HistoryDatabase.Instance.Reset();
            TutorialDatabase.Instance.Reset();

            // money and tower
            var model = PlayerPersistentDatabase.Instance.Model;
            model.Money = settings_dummyData.money;
            model.Tower.Level = settings_dummyData.towerLevel;

            // card
            var troopList = new List<CardStatus>();
            for (int i = 0; i < settings_dummyData.troopLevels.Length; i++)
            {
                var type = (EntityType)(i + 1);
                var level = settings_dummyData.troopLevels[i];
                var card = new CardStatus { Type = type, Level = level };
                troopList.Add(card);
            }
            model.TroopCards = troopList.ToArray();

            var spellList = new List<CardStatus>();
            for (int i = 0; i < settings_dummyData.spells.Length; i++)
            {
                var type = settings_dummyData.spells[i];
                var card = new CardStatus { Type = type, Level = 1 };
                spellList.Add(card);
            }

            // Spells listed in the settings were added at level 1 above; this set difference adds
            // every remaining type of SpellUnitTypeSet at level 0, so the card array covers the
            // whole spell set. A type listed twice gets two level 1 cards but is still excluded
            // once here.
            var hasSpellTypeSet = new HashSet<EntityType>(settings_dummyData.spells);
            var noHaveSpellTypeSet = new HashSet<EntityType>(EntityTypeExtensions.SpellUnitTypeSet);
            noHaveSpellTypeSet.ExceptWith(hasSpellTypeSet);
            foreach (var type in noHaveSpellTypeSet)
            {
                var card = new CardStatus { Type = type, Level = 0 };
                spellList.Add(card);
            }

            model.SpellCards = spellList.ToArray();

            model.Dirty = true;
            PlayerPersistentDatabase.Instance.Save();


            // stages
            var hmodel = HistoryDatabase.Instance.Model;
            // Keys are taken in the dictionary's enumeration order, so clearedStages[0] applies to
            // the first key. After the reset, each listed stage ends with one clear, one play and
            // the given stars.
            var stages = new List<StageKey>(StageKeyList.WorldStage.Keys);
            for (int i = 0; i < settings_dummyData.clearedStages.Length; i++)
            {
                var stage = stages[i];
                var sinfo = settings_dummyData.clearedStages[i];
                hmodel.IncreaseClearCount(stage);
                hmodel.IncreasePlayCount(stage);
                hmodel.UpdateStarCount(stage, sinfo.star1, sinfo.star2, sinfo.star3);
            }

            HistoryDatabase.Instance.Save();

            // tutorial
            var tmodel = TutorialDatabase.Instance.Model;
            var types = new[]
            {
                PhaseKeys.IntroduceGearUpgrade,
                PhaseKeys.IntroduceSkill,
                PhaseKeys.ManageTroopInCombat,
                PhaseKeys.ManageTroop,
                PhaseKeys.IntroduceChallenge,
                PhaseKeys.ManageSpellInCombat,
                PhaseKeys.ManageSpell,
                PhaseKeys.IntroducePick,
            };
            foreach (var type in types)
            {
                tmodel.AddPhase(type);
            }
            TutorialDatabase.Instance.Save();
        }

        /// <summary>
        /// Labels show the balance read through MoneyView, for example M+10000 (now:3455). The true
        /// argument lets the Text be found even when it is inactive.
        /// </summary>
        private void UpdateButtonText()
        {
            var model = PlayerPersistentDatabase.Instance.Model;
            var moneyFacade = model.MoneyView;
            var money = moneyFacade.Money;
            moneyPlusButton.GetComponentInChildren<Text>(true).text = string.Format("M+10000 (now:{0})", money);
            moneyMinusButton.GetComponentInChildren<Text>(true).text = string.Format("M-10000 (now:{0})", money);
        }

        private void OnMinusMoney()
        {
            ChangeMoney(-10000);
        }

        private void OnPlusMoney()
        {
            ChangeMoney(10000);
        }


        /// <summary>
        /// Positive diffs are gained in full. Negative diffs are clamped to the current balance so
        /// it stops at zero: with 3455, a -10000 change uses 3455 and the popup reads 3455 -&gt; 0.
        /// The popup is placed in front of the camera and opened by a coroutine run on the UI
        /// manager, and then the labels are refreshed.
        /// </summary>
        private void ChangeMoney(int diff)
        {
            var model = PlayerPersistentDatabase.Instance.Model;
            var moneyFacade = model.MoneyView;
            var money = moneyFacade.Money;

            if (diff > 0)
            {
                moneyFacade.Gain(diff);
            }
            else
            {
                var dd = Math.Abs(diff);
                if (dd > money)
                {
                    dd = money;
                }
                moneyFacade.Use(dd);
            }

            var money2 = moneyFacade.Money;
            var buf = string.Format("{0} -> {1}", money, money2);
            var popup = UIMgr.SpawnModalPopup("money", buf, PopupHandlerType.Dummy);
            popup.SetPositionAtCameraForward(UIMgr.PopupCamDistance);
            UIMgr.StartCoroutine(popup.BeginOpen());

            UpdateButtonText();
        }

        /// <summary>
        /// Copies the world stage keys into a list so they can be counted for the popup, and adds
        /// one play and one clear to every stage, which on a fresh history takes each count from 0
        /// to 1.
        /// </summary>
        private void OnUnlockAllStage()
        {
            var stageList = new List<StageKey>();

            stageList.AddRange(StageKeyList.WorldStage.Keys);

            foreach (var stage in stageList)
            {
                var model = HistoryDatabase.Instance.Model;
                model.IncreasePlayCount(stage);
                model.IncreaseClearCount(stage);
            }

            var buf = string.Format("Unlock stages : {0}", stageList.Count);
            var popup = UIMgr.SpawnModalPopup("unlock", buf, PopupHandlerType.Dummy);
            popup.SetPositionAtCameraForward(UIMgr.PopupCamDistance);
            UIMgr.StartCoroutine(popup.BeginOpen());
        }

        /// <summary>
        /// Sets the clear count of every stage to cnt through the history model and logs the value;
        /// the two buttons pass 0 or 1.
        /// </summary>
        private void OnSetClearCount(int cnt)
        {
            var model = HistoryDatabase.Instance.Model;
            model.SetClearCountToAll(cnt);
            Debug.LogFormat("Set Clear Count : {0}", cnt);
        }
    }
}
