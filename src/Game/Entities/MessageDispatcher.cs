/*
 * Delivers telegrams between entities of a WorldModel, either at once or after a delay in
 * milliseconds. Immediate telegrams go straight to the receiver's HandleMessage. Delayed ones get
 * a dispatch time equal to the global clock plus the delay and go into one of two heaps ordered by
 * that time: one for addressed messages and one for broadcasts. DispatchDelayedMessages must be
 * called regularly to deliver every queued telegram whose time has passed. Receivers are looked up
 * by id in the world when a message is sent and again when a delayed telegram fires, and a null
 * receiver at that point drops the message.
 */
using Assets.QuaneRio.Heartbeat;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Game.Entities
{
    public class MessageDispatcher
    {
        /// <summary>
        /// A delay at or below zero counts as immediate in both the multicast and the broadcast
        /// path.
        /// </summary>
        public const int SendImmediately = 0; /// time to delay message : 0 -> zero delay
        public const int NoSender = -1;
        /// <summary>
        /// Marks a broadcast telegram. DispatchBroadcastMessage stores -1 as the receiver, and
        /// ProcessMessageQueue routes on this value.
        /// </summary>
        public const int AllReceiver = -1;

        C5.IPriorityQueue<Telegram> normalqueue;
        C5.IPriorityQueue<Telegram> broadcastqueue;

        WorldModel world;
        /// <summary>
        /// Reused list that world.GetEntities fills on each broadcast delivery.
        /// </summary>
        List<Entity> caches = new List<Entity>();
        
        public MessageDispatcher(WorldModel world)
        {
            this.world = world;

            normalqueue = new C5.IntervalHeap<Telegram>(new TelegramComparer());
            broadcastqueue = new C5.IntervalHeap<Telegram>(new TelegramComparer());
        }
        public void Clear()
        {
            ClearQueue(normalqueue);
            ClearQueue(broadcastqueue);
        }
        void ClearQueue(C5.IPriorityQueue<Telegram> queue)
        {
            while(!queue.IsEmpty)
            {
                queue.DeleteMin();
            }
        }
        /// <summary>
        /// If the sender is not found in the world, the whole call does nothing. A receiver id that
        /// is not found is skipped on its own. One telegram is built per receiver: for example,
        /// receivers {3, 7} with delay 200 at clock 1000 queue two telegrams with dispatchTime
        /// 1200.
        /// </summary>
        public void DispatchMulticastMessage(int delay, int sender, int[] receivers, TelegramType msgtype, MessageExtension ext, object extra)
        {
            // NOTE: Message 를 보낼 때, 혹시 Entity 가 Despawn 된 상태는 아닌지 chaeck 하고,
            // Despawn 된 상태면 Message 를 보내주지 말자.
            Entity sendent;
            if(!world.FindEntity(sender, out sendent))
            {
                return;
            }

            foreach (int receiver_uid in receivers)
            {

                Entity receiver;
                if(!world.FindEntity(receiver_uid, out receiver))
                {
                    continue;
                }

                Telegram telegram = new Telegram() {
                    sender = sender,
                    receiver = receiver_uid,
                    msgtype = msgtype,
                    dispatchTime = 0,
                    ext = ext,
                    extra = extra,
                };
                // Immediate delivery leaves dispatchTime at 0, and nothing is queued.
                if (delay <= Assets.QuaneRio.FixedPoint.Fixed32.Zero) // TelegramTime.SendImmediately
                {
                    Discharage(receiver, telegram);
                }
                else
                {
                    var now = Clock.Global.CurrentMillisecond;
                    telegram.dispatchTime = now + delay;

                    normalqueue.Add(telegram);
                }
            }
        }
        /// <summary>
        /// Unlike the multicast path, this does not check that the sender still exists.
        /// </summary>
        public void DispatchBroadcastMessage(int delay, int sender, TelegramType msgtype, MessageExtension ext = default(MessageExtension), object extra = null)
        {
            Telegram telegram = new Telegram() {
                sender = sender,
                receiver = -1,
                msgtype = msgtype,
                dispatchTime = 0,
                ext = ext,
                extra = extra,
            };
            if (delay <= 0) // TelegramTime.SendImmediately
            {
                DischarageBroadcast(telegram);
            }
            else
            {
                var now = Clock.Global.CurrentMillisecond;
                telegram.dispatchTime = now + delay;
                broadcastqueue.Add(telegram);
            }
        }
        /// <summary>
        /// Wraps the id in a one-element array, so it gets the same sender and receiver checks as
        /// the multicast path.
        /// </summary>
        public void DispatchMessage(int delay, int sender, int receiver, TelegramType msgtype, MessageExtension ext = default(MessageExtension), object extra = null)
        {
            DispatchMulticastMessage(delay, sender, new int[] { receiver }, msgtype, ext, extra);
        }

        void HandlerForBroadcast(Telegram msg)
        {
            DischarageBroadcast(msg);
        }

        void HandlerForNormal(Telegram msg)
        {
            Entity receiver;
            world.FindEntity(msg.receiver, out receiver);

            Discharage(receiver, msg);
        }

        /// <summary>
        /// Only peeks at the earliest telegram. Because the heap is ordered by dispatchTime,
        /// stopping at the first one not yet due leaves all later ones queued. The test is strictly
        /// less-than: with now 1200 and queued times 1100 and 1200, only the first is delivered on
        /// this call.
        /// </summary>
        void ProcessMessageQueue(C5.IPriorityQueue<Telegram> queue)
        {
            var now = Clock.Global.CurrentMillisecond;

            while (!queue.IsEmpty)
            {
                var telegram = queue.FindMin();
                if (telegram.dispatchTime > 0 && telegram.dispatchTime < now)
                {
                    if(telegram.receiver == AllReceiver)
                    {
                        HandlerForBroadcast(telegram);
                    }
                    else
                    {
                        HandlerForNormal(telegram);
                    }
                    // The telegram is removed only after its handler has run; FindMin does not
                    // remove it.
                    queue.DeleteMin();
                }
                else
                {
                    break;
                }
            }
        }
        public void DispatchDelayedMessages()
        {
            // Due broadcasts are delivered before due addressed messages on each call.
            ProcessMessageQueue(broadcastqueue);
            ProcessMessageQueue(normalqueue);
        }
        void Discharage(Entity receiver, Telegram msg)
        {
            if(receiver == null)
            {
                // NOTE: 메시지를 처리하는 receiver 가 Despawn 되었을 수 있다.
                return;
            }
            receiver.HandleMessage(msg);
        }
        /// <summary>
        /// Sends to every entity the world returns, including the sender, with no existence check
        /// on the sender.
        /// </summary>
        void DischarageBroadcast(Telegram msg)
        {
            world.GetEntities(ref caches);
            for (int i = 0; i < caches.Count; ++i)
            {
                var receiver = caches[i];
                receiver.HandleMessage(msg);
            }
        }
    }
}
