/*
 * Drives the bootcamp combat tutorial. Construct resolves the bootcamp guides. Once the world is
 * ready, Initialize hides the player tower's status bar, pauses spell cooldowns, disables all
 * combat input and starts a coroutine that keeps the tower's health above a floor. When the ready
 * phase of combat ends, the flow spawns the opposing troops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

using Assets.Game.UI;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.Main;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Core;
using Assets.Game.UI.Cursors;
using Assets.Game.Arena;
using Assets.Game.AI.Actors;

namespace Assets.Game.Tutorials
{
    class TutorialFlow_Bootcamp : TutorialFlow_Base
    {
        /// <summary>
        /// Fraction of the tower's maximum health that BeginCheckPlayerTowerHealth uses as the
        /// health floor.
        /// </summary>
        public float towerHealthLimit = 0.2f;

        public TutorialFlow_Bootcamp()
        {}

        [Inject]
        public void Construct(DiContainer container, BootcampGuidePrefabs prefabs)
        {
            // Guides are resolved only on a matching stage; on any other stage Start destroys this
            // object.
            if (IsRequired())
            {
                Type[] types = prefabs.GetGuideTypes();
                RegisterGuideByTypes(container, types);
            }
        }

        protected override void Initialize()
        {
            SystemEventDispatcher d = SystemEventDispatcher.Instance;
            d.OnSystemEvent += Dispatcher_OnSystemEvent;

            WorldModel scene = WorldModel.Instance;
            Actor playerTower = scene.KnownCache.TowerMainAlpha;

            playerTower.HideStatusBar();

            StartCoroutine(BeginCheckPlayerTowerHealth());

            CooltimeManager cooltime = CooltimeManager.Instance;
            cooltime.PauseSpell();

            CombatInputController.SetEnableAllControllers(false);
        }

        /// <summary>
        /// Reacts only to Combat_ReadyFinish and unsubscribes right after it, so the initial troops
        /// spawn once.
        /// </summary>
        void Dispatcher_OnSystemEvent(SystemEvent evt)
        {
            SystemEventDispatcher d = SystemEventDispatcher.Instance;

            switch (evt.evt)
            {
                case SystemEventType.Combat_ReadyFinish:
                    SpawnInitialTroops();
                    d.OnSystemEvent -= Dispatcher_OnSystemEvent;
                    break;
                default: break;
            }
        }

        private void SpawnInitialTroops()
        {
            // Points come from team Bravo's bootcamp troop points, and each point's name picks the
            // troop. A name containing "Melee" gives TroopOpponentMinion01 and is checked first;
            // one containing "Ranged" gives TroopOpponentMinion02; any other name trips the
            // assertion.
            SpawnRegionGroup regionGroup = SpawnRegionGroup.Find(Team.Bravo);
            Transform[] transList = regionGroup.GetPoints(SpawnRegionCategory.TroopPoint_Tutorial_Bootcamp);

            ComputerPlayer player = ComputerPlayer.Instance;
            foreach (Transform tr in transList)
            {
                EntityType typeOfTroop = EntityType.None;
                if (tr.name.Contains("Melee"))
                {
                    typeOfTroop = EntityType.TroopOpponentMinion01;
                }
                else if (tr.name.Contains("Ranged"))
                {
                    typeOfTroop = EntityType.TroopOpponentMinion02;
                }
                else
                {
                    Debug.Assert(false, "do not reach");
                }

                Vector3 pos = tr.position;
                // Only the point's x and z are passed; its height is not used.
                player.PlaceTroopImmediate(typeOfTroop, pos.x, pos.z, 1);
            }
        }

        public override GuideType GuideType
        {
            get { return GuideType.Combat; }
        }

        /// <summary>
        /// Example: a max health of 1000 with a limit of 0.2 gives a floor of 200, and the cast
        /// truncates, so 999 gives 199. Whenever health falls below the floor, health is set back
        /// to it and Defense is set to 10000. The check repeats every frame for as long as the
        /// coroutine runs.
        /// </summary>
        private IEnumerator BeginCheckPlayerTowerHealth()
        {
            WorldModel world = WorldModel.Instance;
            Actor tower = world.KnownCache.TowerMainAlpha;

            float maxhealth = tower.Health.MaxValue;
            int lowhealth = (int)(maxhealth * towerHealthLimit);

            while (true)
            {
                float health = tower.Health.Value;
                if (health < lowhealth)
                {
                    tower.Defense = 10000;
                    tower.Health.Value = (float)lowhealth;
                }

                yield return null;
            }
        }
    }
}
