/*
 * Registers entities by unique id and keeps four lists in step with that table: all entities,
 * Alpha troops, Bravo troops and spells. It also keeps an EntityCache. Entities are added only
 * through the indexer setter, which rejects an id already present, and Remove takes the entity out
 * of every list and the cache. The list sizes 100, 40, 40 and 20 are only starting capacities.
 */
using Assets.Game.AI.Actors;
using Assets.Game.Core;
using System;
using System.Collections.Generic;

namespace Assets.Game.Entities
{
    public class EntityTable
    {
        private readonly Dictionary<int, Entity> table = new Dictionary<int, Entity>();
        private readonly SafeList<Entity> all = new SafeList<Entity>(100);
        private readonly SafeList<Entity> playerTroop = new SafeList<Entity>(40);
        private readonly SafeList<Entity> opponentTroop = new SafeList<Entity>(40);
        private readonly SafeList<Entity> spells = new SafeList<Entity>(20);

        public EntityTable()
        {
            Cache = new EntityCache();
        }

        public EntityCache Cache { get; private set; }

        public Entity this[int index]
        {
            get
            {
                // A missing id throws KeyNotFoundException from the dictionary. FindEntity is the
                // non-throwing lookup.
                return table[index];
            }
            set
            {
                if (ContainsKey(index))
                {
                    // Duplicate ids are refused before any list is touched, so a failed add leaves
                    // the table unchanged.
                    throw new ArgumentException("already exist!");
                }
                this.table[index] = value;
                this.all.Add(value);
                // Troops of any other team, and all towers and projectiles, go only into the all
                // list.
                if (value.Team == Team.Alpha && value.Category == EntityCategory.Troop)
                {
                    playerTroop.Add(value);
                }
                if (value.Team == Team.Bravo && value.Category == EntityCategory.Troop)
                {
                    opponentTroop.Add(value);
                }
                if (value.Category == EntityCategory.Spell)
                {
                    this.spells.Add(value);
                }

                Cache.Register(value);
            }
        }

        public int Count
        {
            get { return all.Count; }
        }

        public SafeList<Entity> AllEntities
        {
            get { return all; }
        }

        public SafeList<Entity> PlayerTroops
        {
            get { return playerTroop; }
        }

        public SafeList<Entity> OpponentTroops
        {
            get { return opponentTroop; }
        }

        public SafeList<Entity> Spells
        {
            get { return spells; }
        }

        public bool ContainsKey(int key)
        {
            return table.ContainsKey(key);
        }

        public bool Remove(int key)
        {
            if (!ContainsKey(key))
            {
                return false;
            }
            // The entity is read before the dictionary entry is dropped, because the lists and the
            // cache are cleared by entity reference.
            Entity ent = this[key];
            table.Remove(key);
            all.Remove(ent);
            playerTroop.Remove(ent);
            opponentTroop.Remove(ent);
            spells.Remove(ent);
            Cache.UnRegister(ent);
            return true;
        }

        public bool FindEntity(int uid, out Entity ent)
        {
            if (table.TryGetValue(uid, out ent))
            {
                return true;
            }
            ent = null;
            return false;
        }
    }
}
