using System.Collections.Generic;
using Assets.Game.Commands;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Stages;
using UnityEngine;

namespace Assets.Game.Players
{
    /// <summary>
    /// The human player. It holds the troop deck (food) and the spell deck (mana) built from the
    /// current stage's PlayerConfig; playing a card spends the deck's resource and queues the
    /// command, which MainController flushes in the next fixed step.
    /// </summary>
    public class StandalonePlayer : AbstractPlayer
    {
        public static StandalonePlayer Instance { get; private set; }

        public FixedDeck troopDeck;
        public FixedDeck spellDeck;

        [SerializeField]
        TroopDeckSettings troopDeckSettings = new TroopDeckSettings();

        [SerializeField]
        SpellDeckSettings spellDeckSettings = new SpellDeckSettings();

        readonly Dictionary<EntityType, int> usedCounts = new Dictionary<EntityType, int>();

        private void Awake()
        {
            // Only one instance may exist at a time. OnDestroy clears it so the next scene can
            // register again.
            Debug.Assert(Instance == null);
            Instance = this;

            CreateDecks(LaunchableStageRegistry.Current.PlayerConfig);
        }

        private void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        /// <summary>
        /// Troops spend food, whose level, cap and start come from the config's foodConfig; spells
        /// spend mana at level 1 with the config's recovery ratio.
        /// </summary>
        void CreateDecks(PlayerConfig config)
        {
            var food = config.foodConfig;
            troopDeckSettings.levelTable = ResourceLevels.Food;
            troopDeckSettings.level = food.initialLevel;
            troopDeckSettings.maxLevel = food.maxLevel;
            troopDeckSettings.initialValue = food.initialValue;
            troopDeckSettings.recoveryRatio = food.recoveryRatio;
            troopDeck = new FixedDeck(troopDeckSettings, config);

            spellDeckSettings.levelTable = ResourceLevels.Mana;
            spellDeckSettings.level = 1;
            spellDeckSettings.maxLevel = 1;
            spellDeckSettings.initialValue = SimpleResourceAccumulator.UseDefaultInitialValue;
            spellDeckSettings.recoveryRatio = config.manaRecoveryRatio;
            spellDeck = new FixedDeck(spellDeckSettings, config);
        }

        #region cards

        public EntityCard FindTroopEntityCard(EntityType type)
        {
            return FindEntityCard(troopDeck, type);
        }

        public EntityCard FindSpellEntityCard(EntityType type)
        {
            return FindEntityCard(spellDeck, type);
        }

        /// <summary>
        /// EntityCard.None when the hand holds no card of the type.
        /// </summary>
        static EntityCard FindEntityCard(FixedDeck deck, EntityType type)
        {
            for (int i = 0; i < deck.Hands.Count; ++i)
            {
                var card = deck.Hands[i];
                if (card.EntType == type)
                {
                    return card;
                }
            }
            return EntityCard.None;
        }

        /// <summary>
        /// An unlocked card in hand whose cost the deck's resource covers; the cooldown is checked
        /// by the caller.
        /// </summary>
        public bool CanTroopDeploy(EntityType type)
        {
            return CanDeploy(troopDeck, FindTroopEntityCard(type));
        }

        public bool CanSpellDeploy(EntityType type)
        {
            return CanDeploy(spellDeck, FindSpellEntityCard(type));
        }

        static bool CanDeploy(FixedDeck deck, EntityCard card)
        {
            if (card.EntType == EntityType.None || card.Level < 1)
            {
                return false;
            }
            return deck.AvailableResource >= card.Cost;
        }

        /// <summary>
        /// Spends the card's cost and queues the placement at the floor point (x, z) of pos.
        /// </summary>
        public bool UseTroopCard(EntityType type, Vector3 pos)
        {
            return UseCard(troopDeck, FindTroopEntityCard(type), CombatCommandType.PlaceTroop, pos, 0);
        }

        /// <summary>
        /// Spends the card's cost and queues the cast at pos; pos.y is the cast height.
        /// </summary>
        public bool UseSpellCard(EntityType type, Vector3 pos)
        {
            return UseCard(spellDeck, FindSpellEntityCard(type), CombatCommandType.CastSpell, pos, pos.y);
        }

        bool UseCard(FixedDeck deck, EntityCard card, CombatCommandType cmdType, Vector3 pos, float height)
        {
            if (!CanDeploy(deck, card) || !deck.Use(card))
            {
                return false;
            }

            PushCommand(new CombatCommand()
            {
                CmdType = cmdType,
                Team = Team,
                UnitType = card.EntType,
                X = pos.x,
                Y = pos.z,
                Height = height,
                Lv = card.Level
            });

            int count;
            usedCounts.TryGetValue(card.EntType, out count);
            usedCounts[card.EntType] = count + 1;
            return true;
        }

        public void ResetCooltimer(EntityType type)
        {
            CooltimeManager.Instance.ResetTimer(type);
        }

        /// <summary>
        /// How many cards of the type were played in this match.
        /// </summary>
        public int GetUsedCount(EntityType type)
        {
            int count;
            usedCounts.TryGetValue(type, out count);
            return count;
        }

        #endregion

        #region AbstractPlayer

        public override void OnGameStart()
        {
            base.OnGameStart();
            usedCounts.Clear();
        }

        /// <summary>
        /// The decks keep their state so the result screens can read them.
        /// </summary>
        public override void OnGameFinish()
        {
        }

        public override void FixedTick(float dt)
        {
            troopDeck.FixedTick(dt);
            spellDeck.FixedTick(dt);
        }

        #endregion
    }
}
