/*
 * Troop deploy state. Enter makes the troop neither hittable nor pickable, loads its deploy wait
 * from the troop data table and runs the BeginSpawn coroutine. That coroutine drives the deploy
 * method, grounds the troop, restores its flags, waits, and moves to the next state. Exit repeats
 * the restore and grounding so they also hold when the state is left early, then dispatches a
 * spawn-complete system event and plays the ready sound.
 */
namespace Assets.Game.AI.Actors
{
    using Assets.QuaneRio.Extensions;
    using Assets.Game.Core;
    using Assets.Game.Entities;
    using Assets.Game.Main;
    using System.Collections;
    using UnityEngine;

    [System.Serializable]
    public class State_TroopDeploy : AbstractTroopState, IState<Actor>
    {
        /// <summary>
        /// Overwritten from the troop's data entry on every Enter; 1 is only the initial value.
        /// </summary>
        [SerializeField]
        private float delayAfterDeploy = 1;

        private ITroopDeployMethod deployMethod;
        private string nextState;
        private Coroutine spawnCoroutine;

        public State_TroopDeploy(string next)
        {
            this.nextState = next;
        }

        private void RestoreActorState(Actor owner)
        {
            owner.IsHittable = true;
            owner.IsPickable = true;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            AnimController.Initialize(owner);

            owner.IsHittable = false;
            owner.IsPickable = false;
            // Stops any steering before the deploy motion starts.
            owner.Steering.Clear();

            var entry = EntityDataTable.Instance.GetTroop(owner.EntityType);
            this.delayAfterDeploy = entry.fDeployWait;

            this.InitializeDeployMethod(entry);
            spawnCoroutine = fsm.StartCoroutine(BeginSpawn(fsm, owner));
        }

        /// <summary>
        /// The deploy method is created and initialized from the first entry it sees, then reused
        /// on later entries without being initialized again.
        /// </summary>
        private void InitializeDeployMethod(TroopDataEntry entry)
        {
            if (deployMethod != null)
            {
                return;
            }

            deployMethod = TroopDeployMethodFactory.Create(entry);
            deployMethod.Initialize(entry);
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            if (spawnCoroutine != null)
            {
                fsm.StopCoroutine(spawnCoroutine);
                this.spawnCoroutine = null;
            }

            RestoreActorState(owner);

            owner.Steering.Clear();

            owner.PlaceOnGround();

            SendSystemEvent(owner.EntityType);

            owner.TroopFacade.PlayReadyCompleteSfx();
            // 병사가 스폰되고 한 번의 하차 방백은 들어주자!
            owner.IsSpawnVoicePlayable = true;
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }

        private IEnumerator BeginSpawn(StateMachine<Actor> fsm, Actor ent)
        {
            deployMethod.OnDeployStart(ent);
            // Waits for the deploy method's own coroutine to finish before grounding the troop.
            yield return deployMethod.BeginDeploy(fsm, ent);
            ent.PlaceOnGround();
            deployMethod.OnDeployComplete(ent);

            RestoreActorState(ent);

            // The state changes only after this extra delay, and Exit then runs its own cleanup.
            yield return new WaitForSeconds(delayAfterDeploy);
            fsm.ChangeState(nextState);
        }

        private void SendSystemEvent(EntityType enttype)
        {
            SystemEventType event_type;

            // Troop types in the opponent set report an opponent spawn; every other type counts as
            // the player's.
            if (EntityTypeExtensions.OpponentTroopUnitTypeSet.Contains(enttype))
            {
                event_type = SystemEventType.Combat_OpponentTroopSpawnComplete;
            }
            else
            {
                event_type = SystemEventType.Combat_PlayerTroopSpawnComplete;
            }

            SystemEventDispatcher.Instance.Dispatch(event_type);
        }
    }
}
