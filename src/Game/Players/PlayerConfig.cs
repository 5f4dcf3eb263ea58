/*
 * Describes a player's loadout: troop and spell card statuses, tower level, food resource settings
 * and mana recovery ratio. It turns card statuses into EntityCards using cost and cooldown from
 * entity data, lists the entity types a stage needs, and reports where a spell sits in the two
 * spell slots.
 */
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Entities;
using Assets.Game.Stages;
using System.Collections.Generic;

namespace Assets.Game.Players
{
    public class PlayerConfig
    {
        /// <summary>
        /// 코스트, 쿨돈 read only 
        /// lv는 read write
        /// </summary>
        public CardStatus[] troops;
        public CardStatus[] spells;

        public int towerLevel;

        public struct ResourceConfig
        {
            public int initialLevel;
            public int initialValue;
            public int maxLevel;
            public float recoveryRatio;
        }

        public ResourceConfig foodConfig;
        /// <summary>
        /// Defaults to 1.0 when not set.
        /// </summary>
        public float manaRecoveryRatio = 1.0f;

        public EntityCard[] GetTroopEntityCards()
        {
            return GetEntityCards(this.troops);
        }

        public EntityCard[] GetSpellEntityCards()
        {
            return GetEntityCards(this.spells);
        }

        private EntityCard[] GetEntityCards(CardStatus[] cardStatusList)
        {
            // Produces one card per status in the same order, taking level from the status and
            // cost and cooldown in milliseconds from the entity entry.
            EntityCard[] entityCards = new EntityCard[cardStatusList.Length];

            for (int i = 0; i < cardStatusList.Length; ++i)
            {
                CardStatus userCard = cardStatusList[i];
                
                var eea = EntityEntryAccessorFactory.Instance.Get(userCard.Type);
                int cost = eea.Cost;
                int cooltime = eea.CooltimeMilliseconds;

                entityCards[i] = new EntityCard(userCard.Type, userCard.Level, cost, cooltime);
            }

            return entityCards;
        }

        /// <summary>
        /// 더미 기획
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public EntityType[] GetRelatedTypes(StageKey key)
        {
            // The list holds tower types first, then troops, then spells. Duplicates are not
            // removed.
            List<EntityType> entTypeList = new List<EntityType>();
            AddRelatedTypes_Tower(key, ref entTypeList);
            AddRelatedTypes_Troop(key, ref entTypeList);
            AddRelatedTypes_Spell(key, ref entTypeList);

            return entTypeList.ToArray();
        }

        void AddRelatedTypes_Tower(StageKey key, ref List<EntityType> entTypeList)
        {
            foreach (var item in EntityTypeExtensions.PlayerTowerUnitTypes)
            {
                entTypeList.Add(item);
            }
        }

        void AddRelatedTypes_Troop(StageKey key, ref List<EntityType> entTypeList)
        {
            foreach (CardStatus troop in this.troops)
            {
                //level 0 제외
                if (troop.Level < 1)
                {
                    continue;
                }

                entTypeList.Add(troop.Type);
            }
        }

        void AddRelatedTypes_Spell(StageKey key, ref List<EntityType> entTypeList)
        {
            foreach (CardStatus spell in this.spells)
            {
                // Spells below level 1 are skipped the same way as troops.
                if (spell.Level < 1)
                {
                    continue;
                }

                entTypeList.Add(spell.Type);
            }
        }


        public bool HasRelocateSpell()
        {
            // True when any equipped spell's data name is exactly "Pick", compared
            // case-sensitively.
            foreach (var spell in this.spells)
            {
                var sp = EntityDataTable.Instance.GetSpell(spell.Type);
                if (sp.sName == "Pick")
                {
                    return true;
                }
            }

            return false;
        }

        public SpellLocation GetSpellLocation(EntityType t)
        {
            // Only the first match counts. Index 0 is the left slot and index 1 the right one. A
            // match at a later index, or no match, gives Blank.
            for (int i = 0; i < this.spells.Length; ++i)
            {
                var userCard = this.spells[i];
                if (userCard.Type == t)
                {
                    if (i == 0)
                        return SpellLocation.Left;
                    if (i == 1)
                        return SpellLocation.Right;

                    break;
                }
            }

            return SpellLocation.Blank;
        }
    }
}
