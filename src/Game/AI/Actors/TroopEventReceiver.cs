/*
 * Receives animation callbacks on a troop's animator object and turns them into actions. Attack
 * start and attack end are not handled here; they become Fire and FireEnd telegrams on the world's
 * message queue, addressed with the actor's own id. Effect and sound callbacks call the actor's
 * spawner or facade directly. Awake finds the owning Actor, and Start reads the troop's data entry
 * when the table has one.
 */
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    // 보통 Animator에서 받는 오브젝트와 같은 녀석이 받는다.
    // 이벤트 관련 정보를 직접 처리하지 않고,
    // 메시지 큐를 통해 메시지 형태로 넘김으로서 혹시 모를 문제를 사전에 최대한 방지한다.
    public class TroopEventReceiver : MonoBehaviour
    {
        private Actor actor;
        private TroopDataEntry entry;

        private void Awake()
        {
            // Looks for the Actor on this object first, then in its children, then in its parents;
            // a receiver with no Actor anywhere turns every handler below into a no-op.
            actor = GetComponent<Actor>();

            if (actor == null)
            {
                actor = GetComponentInChildren<Actor>();
            }

            if (actor == null)
            {
                actor = GetComponentInParent<Actor>();
            }
        }

        private void Start()
        {
            // The entry is filled only when the entity data table has this entity type; otherwise
            // it stays null.
            if (actor != null && EntityDataTable.Instance.Exists(actor.EntityType))
            {
                entry = EntityDataTable.Instance.GetTroop(actor.EntityType);
            }
        }

        public void OnAttack()
        {
            if (actor == null)
            {
                return;
            }

            // With no world there is no message queue, so the callback is dropped.
            if (actor.World == null)
            {
                return;
            }

            MessageDispatcher mq = actor.World.MessageQueue;
            int senderid = actor.UniqueID;
            // The actor's own id is passed twice, so the Fire telegram comes from and goes back to
            // the same actor and is handled by its current state later, not in this callback.
            mq.DispatchMessage(0, senderid, senderid, TelegramType.Fire, default(MessageExtension), null);
        }

        public void OnAttackEnd()
        {
            if (actor == null)
            {
                return;
            }

            if (actor.World == null)
            {
                return;
            }

            MessageDispatcher mq = actor.World.MessageQueue;
            int senderid = actor.UniqueID;
            // TroopAttackStateMachineBehaviour calls this when the attack animator state exits, so
            // the end of an attack also goes through the queue.
            mq.DispatchMessage(0, senderid, senderid, TelegramType.FireEnd, default(MessageExtension), null);
        }

        private void OnReload()
        {
        }

        /// <summary>
        /// Unity animation events find methods by name, so these handlers are reachable from them
        /// even though they are private.
        /// </summary>
        private void OnAttackEffect()
        {
            if (actor == null)
            {
                return;
            }

            IEffectSpawner spawner = actor.CustomAttackEffect;
            // Spawning is skipped whenever the actor's custom attack effect spawner reports it
            // cannot spawn.
            if (!spawner.CanSpawn())
            {
                return;
            }

            spawner.Spawn();
        }

        private void OnAttackSfx()
        {
            if (actor == null)
            {
                return;
            }

            actor.TroopFacade.PlayAttackSfx();
        }

        private void OnDeadSfx()
        {
            if (actor == null)
            {
                return;
            }

            actor.TroopFacade.PlayDeadSfx();
        }
    }
}
