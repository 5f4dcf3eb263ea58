/*
 * A single scene-wide manager that keeps two cooldown groups, spells and player troops, and sends
 * each per-type call to one of them. Membership in the spell type set decides the group, and any
 * other type goes to the troop group. Awake builds both groups, replacing any serialized values.
 * OnDestroy deinitializes them and drops the array that Pause and Resume walk. Pause and Resume
 * act on both groups, while ModifySpellRatio and the spell or troop variants touch only one.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.QuaneRio.Heartbeat;


using UnityEngine;
namespace Assets.Game.Players
{
    public class CooltimeManager : MonoBehaviour, ICooltimerGroup
    {
        public static CooltimeManager Instance { get; private set; }

        [SerializeField]
        CooltimerGroup troop;

        [SerializeField]
        CooltimerGroup spell;

        CooltimerGroup[] groups;

        void Awake()
        {
            Debug.Assert(Instance == null, "Cooltime manager already exist");
            Instance = this;

            spell = new CooltimerGroup();
            spell.Initialize(EntityTypeExtensions.SpellUnitTypes);
            troop = new CooltimerGroup();
            troop.Initialize(EntityTypeExtensions.PlayerTroopUnitTypes);

            // Order of this array matters only for Pause, Resume and teardown, which visit every
            // group.
            groups = new CooltimerGroup[]
            {
                troop,spell
            };
        }

        public void ModifySpellRatio(float ratio)
        {
            spell.ModifyRatio(ratio);
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this, "Cooltime manager not exists");
            Instance = null;

            foreach(var gr in groups)
            {
                gr.Deinitialize();
            }

            groups = null;
        }

        public void Resume()
        {
            foreach (var gr in groups)
            {
                gr.Resume();
            }
        }


        public void Pause()
        {
            foreach (var gr in groups)
            {
                gr.Pause();
            }
        }


        public void PauseSpell()
        {
            this.spell.Pause();
        }


        public void ResumeSpell()
        {
            this.spell.Resume();
        }

        public void PauseTroop()
        {
            this.troop.Pause();
        }

        public void ResumeTroop()
        {
            this.troop.Resume();
        }

        public bool CanUse(EntityType t)
        {
            return SelectGroup(t).CanUse(t);
        }

        public void ResetTimer(EntityType t)
        {
            SelectGroup(t).ResetTimer(t);
        }



        public void FillCooltime(EntityType t)
        {
            SelectGroup(t).Fill(t);
        }

        CooltimerGroup SelectGroup(EntityType t)
        {
            // Spell types go to the spell group and every other type, including non-troop ones,
            // falls through to the troop group.
            if (EntityTypeExtensions.SpellUnitTypeSet.Contains(t))
            {
                return this.spell;
            }

            return this.troop;
        }

        public float GetNormalizedValue(EntityType t)
        {
            return this.SelectGroup(t).GetNormalizedValue(t);
        }

        public SecondCooltimer GetCooltimer(EntityType t)
        {
            return SelectGroup(t).GetCooltimer(t);
        }
    }
}
