/*
 * Runs while the player holds a troop: on Enter it turns off physics, hit tests and picking, plays
 * the pick animation and starts a coroutine on the state machine that keeps the troop turned
 * toward Bravo's main tower. Relocate-success and relocate-fail messages end the pick by stopping
 * that coroutine and switching to the deploy state or "idle". A Die message from the troop itself
 * cancels the drag first and then switches to "die". Exit turns physics and the flags back on,
 * whichever path left the state.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.UI.Combat;
using System.Collections;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    [System.Serializable]
    public class State_TroopPick : AbstractTroopState, IState<Actor>
    {
        /// <summary>
        /// Rotation captured on Enter; it is restored only when a relocation fails.
        /// </summary>
        private Quaternion initialQuat;
        /// <summary>
        /// The coroutine loops forever, so every message path that leaves this state stops it
        /// through this handle before changing state.
        /// </summary>
        private Coroutine rotationCoroutine;

        [SerializeField]
        private string deployStateName = string.Empty;

        public State_TroopPick(string deploy)
        {
            this.deployStateName = deploy;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            owner.PhysicsComponent.Disable();
            // These flags are cleared while the troop is held and set back to true in Exit.
            owner.IsHittable = false;
            owner.IsPickable = false;

            AnimController.Initialize(owner);
            AnimController.SetPick();
            owner.TroopFacade.OnPick();

            SaveRotation(owner);
            rotationCoroutine = fsm.StartCoroutine(BeginLookOpponentTower(owner));
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            owner.PhysicsComponent.Enable();
            owner.IsHittable = true;
            owner.IsPickable = true;
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
        }

        //============================
        public bool OnMessage(Actor receiver, Telegram msg)
        {
            switch (msg.msgtype)
            {
                case TelegramType.TroopRelocateSuccess:
                    {
                        return OnMessage_TroopRelocateSuccess(receiver, msg);
                    }

                case TelegramType.TroopRelocateFail:
                    {
                        return OnMessage_TroopRelocateFail(receiver, msg);
                    }

                case TelegramType.Die:
                    {
                        return OnMessage_Die(receiver, msg);
                    }
            }

            return false;
        }

        private bool OnMessage_TroopRelocateSuccess(Actor receiver, Telegram msg)
        {
            ActorStateMachine fsm = receiver.StateMachine;
            StopLookCoroutine(fsm, receiver);
            receiver.IsSpawnVoicePlayable = false;
            fsm.ChangeState(deployStateName);
            return true;
        }

        private bool OnMessage_TroopRelocateFail(Actor receiver, Telegram msg)
        {
            // A dead receiver consumes the message without changing state.
            if (!receiver.Alive)
            {
                return true;
            }

            ActorStateMachine fsm = receiver.StateMachine;
            StopLookCoroutine(fsm, receiver);
            RestoreRotation(receiver);
            // Rotation is restored and the animation is stopped before the actor returns to
            // "idle", so it does not keep the pose it had while picked.
            AnimController.SetStop();
            fsm.ChangeState("idle");
            return true;
        }

        private bool OnMessage_Die(Actor receiver, Telegram msg)
        {
            // Die is handled only when it was sent by the receiver itself; a Die from another
            // sender returns false.
            if (receiver.UniqueID == msg.sender)
            {
                CombatInputController cic = CombatInputController.PickTroop;
                // The drag on the pick input controller is cancelled before the state changes, so
                // the held troop is no longer being dragged.
                cic.CancelDrag();

                ActorStateMachine fsm = receiver.StateMachine;
                StopLookCoroutine(fsm, receiver);
                fsm.ChangeState("die");
                return true;
            }

            return false;
        }


        //=======================
        IEnumerator BeginLookOpponentTower(Actor owner)
        {
            WorldModel world = WorldModel.Instance;
            // The tower position is read once when the coroutine starts, so the troop faces the
            // place where the tower stood at that moment.
            Actor tower = world.KnownCache.TowerMainBravo;
            Vector3 towerpos = tower.transform.position;
            while (true)
            {
                Vector3 currpos = owner.transform.position;
                Vector3 dir = towerpos - currpos;
                // Dropping the vertical part keeps the rotation to a turn around the up axis, with
                // no tilt even when the troop is held above the ground.
                dir.y = 0;

                Quaternion q = Quaternion.LookRotation(dir);
                owner.transform.localRotation = q;
                yield return null;
            }
        }

        private void StartLookCoroutine(StateMachine<Actor> fsm, Actor owner)
        {
            rotationCoroutine = fsm.StartCoroutine(BeginLookOpponentTower(owner));
        }

        private void StopLookCoroutine(StateMachine<Actor> fsm, Actor owner)
        {
            // Checking for null lets every exit path call this safely, even if the coroutine was
            // already stopped.
            if (rotationCoroutine != null)
            {
                fsm.StopCoroutine(rotationCoroutine);
                rotationCoroutine = null;
            }
        }

        private void SaveRotation(Actor owner)
        {
            initialQuat = owner.transform.localRotation;
        }

        private void RestoreRotation(Actor owner)
        {
            owner.transform.localRotation = initialQuat;
        }
    }
}
