/*
 * Builds a WorldModel with an infinite combat finish checker. At Start it registers every Actor
 * already in the scene, putting player troop types on team Alpha and opponent types on Bravo. Any
 * other type fails an assertion. Each frame it advances the global clock by the frame delta before
 * updating the world.
 */
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Core;
using UnityEngine;
using Zenject;
namespace Assets.Game.Entities
{
    class StandaloneWorldFacade : MonoBehaviour
    {
        WorldModel world;
        [Inject]
        public void Construct(IEntityPool entityPool)
        {
            var cf = new InfiniteCombatFinishChecker();
            world = new WorldModel(entityPool, cf, new EntityContainerTable(null));
        }
        void Start()
        {
            var actors = GameObject.FindObjectsOfType<Assets.Game.Core.Actor>();
            foreach (var actor in actors)
            {
                Team team = Team.None;
                if (EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains(actor.EntityType))
                {
                    team = Team.Alpha;
                }
                else if (EntityTypeExtensions.OpponentTroopUnitTypeSet.Contains(actor.EntityType))
                {
                    team = Team.Bravo;
                }
                Debug.Assert(team != Team.None);

                world.RegisterSceneActor(actor, team, actor.EntityType, actor.Level);
            }
        }
        void Update()
        {
            var dt = Time.deltaTime;
            Clock.Global.FixedTick(dt);
            world.Update(dt);
        }
    }
}
