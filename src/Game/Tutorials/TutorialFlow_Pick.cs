/*
 * Drives the troop-pick combat tutorial. When the stage matches, Construct resolves the pick
 * guides, sets the crane to normal display with its guide idle, and disables the troop-pick input
 * strategy. Once the world is ready, Initialize disables the relocate spell piece and waits for
 * the ready phase of combat to end. It then places the opposing boss troops and switches each one
 * to a fixed state machine.
 */
using System;
using UnityEngine;
using Zenject;

using Assets.Game.UI;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.Main;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Core;
using Assets.Game.Arena;
using Assets.Game.UI.Cursors;
using Assets.Game.AI.Actors;

namespace Assets.Game.Tutorials
{
    class TutorialFlow_Pick : TutorialFlow_Base
    {
        public TutorialFlow_Pick()
            : base()
        { }
        
        public override GuideType GuideType
        {
            get { return GuideType.Combat; }
        }

        [Inject]
        public void Construct(DiContainer container, PickGuidePrefabs prefabs)
        {
            if (IsRequired())
            {
                Type[] types = prefabs.GetGuideTypes();
                RegisterGuideByTypes(container, types);

                CraneDevice crane = CraneDevice.Instance;
                // Assumes the crane already has a guide; only an assertion checks it before
                // SetAsIdle is called.
                Debug.Assert(crane.Guide != null);

                crane.Renderer.SetDisplayType(CraneDisplayType.Normal);
                crane.Guide.SetAsIdle();

                CombatInputController.PickTroop.SetEnableStrategy(false);
            }
        }

        protected override void Initialize()
        {
            SystemEventDispatcher dispatcher = SystemEventDispatcher.Instance;
            dispatcher.OnSystemEvent += Dispatcher_OnSystemEvent;

            SpellPieceFacade facade = SpellPieceFacade.Relocate;
            facade.SetEnable(false);
        }

        /// <summary>
        /// Reacts only to Combat_ReadyFinish and unsubscribes right after it, so the troops are
        /// placed once.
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

        /// <summary>
        /// Every pick-tutorial point of team Bravo gets a TroopOpponentBoss01 at that point's x and
        /// z.
        /// </summary>
        private void SpawnInitialTroops()
        {
            SpawnRegionGroup regionGroup = SpawnRegionGroup.Find(Team.Bravo);
            Transform[] transList = regionGroup.GetPoints(SpawnRegionCategory.TroopPoint_Tutorial_Pick);

            ComputerPlayer player  = ComputerPlayer.Instance;
            WorldModel     scene = WorldModel.Instance;

            int index = 0;
            foreach (Transform tr in transList)
            {
                EntityType typeOfTroop = EntityType.TroopOpponentBoss01;
                Vector3 pos = tr.position;
                player.PlaceTroopImmediate(typeOfTroop, pos.x, pos.z, 1);

                // Takes the Bravo troop placed in this pass, in placement order.
                Entity e = scene.GetTroops(Team.Bravo)[index++];
                Actor a = e as Actor;

                // The placed troop's state machine is replaced with the TroopOpponentFixed one,
                // and OnSpawned then runs on the new machine.
                a.StateMachineHolder.ResetStateMachine(ActorStateMachineType.TroopOpponentFixed);
                a.StateMachineHolder.OnSpawned();
            }
        }
    }

    [Serializable]
    public class PickGuidePrefabs : BaseGuidePrefabs
    {
        public Guide_PickIntro      intro;
        public Guide_PickAppear     appear;
        public Guide_DeployAnywhere deployAnywhere;
        public Guide_Relocate       relocate;

        /// <summary>
        /// Binds four guide types, each as one shared instance built from a new copy of its prefab.
        /// </summary>
        public override void Bind(DiContainer c)
        {
            c.Bind<Guide_PickIntro>()     .FromComponentInNewPrefab(intro).AsSingle();
            c.Bind<Guide_PickAppear>()    .FromComponentInNewPrefab(appear).AsSingle();
            c.Bind<Guide_DeployAnywhere>().FromComponentInNewPrefab(deployAnywhere).AsSingle();
            c.Bind<Guide_Relocate>()      .FromComponentInNewPrefab(relocate).AsSingle();
        }
    }
}
