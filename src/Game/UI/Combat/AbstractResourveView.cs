/*
 * Base for on-screen resource displays that poll a player's deck every frame and push changes to
 * the subclass through SetResourceStatus. Awake registers the view in a static list shared by all
 * views, lets the subclass wire its components, then binds the deck chosen by the resource type. A
 * coroutine runs while the component is enabled, and it reports only when the values tracked by
 * the chosen mode differ from the last reported ones.
 */
using Assets.Game.Decks;
using Assets.Game.Players;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Assets.Game.Core;

namespace Assets.Game.UI.Combat
{
    public abstract class AbstractResourveView : MonoBehaviour, IResourceView
    {
        public enum ResourceIncreaseMode
        {
            Continuous, Discrete,
        }

        /// <summary>
        /// Shared by every instance: each view adds itself in Awake and removes itself in
        /// OnDestroy, so the list holds only live views.
        /// </summary>
        private static readonly List<IResourceView> resViews = new List<IResourceView>();
        public static IEnumerable<IResourceView> GetResourceViews() { return resViews; }

        private FixedDeck deck;
        public ResourceType resourceType = global::Assets.Game.Core.ResourceType.None;
        public ResourceIncreaseMode mode = ResourceIncreaseMode.Continuous;

        protected StandalonePlayer player;
        private Coroutine tickCoroutine;

        [Inject]
        public void Construct(StandalonePlayer player)
        {
            this.player = player;
        }

        /// <summary>
        /// The order matters: ConnectComponents runs before OnCreated, which reads player and
        /// reports the first values, so injection through Construct has to happen before Awake.
        /// </summary>
        protected virtual void Awake()
        {
            resViews.Add(this);
            ConnectComponents();
            OnCreated();
        }

        protected void OnDestroy()
        {
            resViews.Remove(this);
        }

        /// <summary>
        /// Polls once per frame for as long as the component stays enabled; OnDisable stops this
        /// same coroutine.
        /// </summary>
        protected virtual void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginUpdateResource());
        }

        protected virtual void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }

        private IEnumerator<object> BeginUpdateResource()
        {
            while (true)
            {
                UpdateResource();
                yield return null;
            }
        }

        protected abstract void ConnectComponents();

        /// <summary>
        /// Food binds the troop deck and Mana binds the spell deck; any other type fails the assert
        /// and leaves deck null, so every later update returns early.
        /// </summary>
        private void OnCreated()
        {
            switch (resourceType)
            {
                case ResourceType.Food:
                    deck = player.troopDeck;
                    break;
                case ResourceType.Mana:
                    deck = player.spellDeck;
                    break;
                default:
                    Debug.Assert(false, "invalid resource type : {0}", resourceType);
                    break;
            }
            UpdateResource();
        }

        public void OnGameFinish()
        {
        }

        private void UpdateResource()
        {
            if (deck == null)
                return;

            switch (mode)
            {
                case ResourceIncreaseMode.Continuous:
                    UpdateContinousResource();
                    break;
                case ResourceIncreaseMode.Discrete:
                    UpdateDiscreteResource();
                    break;
                default:
                    Debug.Assert(false, "unknown mode : {0}", mode);
                    break;
            }
        }

        /// <summary>
        /// Last reported values, shared by both modes. Starting at -1 makes the first poll report
        /// for any non-negative reading.
        /// </summary>
        float lastCurr = -1;
        int lastAvailable = -1;
        int lastTotal = -1;

        /// <summary>
        /// Compares the fractional current amount and the maximum but not the available count, so a
        /// change from 3.2 to 3.4 with an unchanged maximum is reported.
        /// </summary>
        private void UpdateContinousResource()
        {
            float curr = deck.CurrentResource;
            int total = deck.MaxResource;

            bool changed = lastCurr != curr || lastTotal != total;
            if (changed)
            {
                SetResourceStatus(deck.CurrentResource, deck.AvailableResource, deck.MaxResource);
                lastCurr = curr;
                lastTotal = total;
            }
        }

        /// <summary>
        /// Compares only whole available units and the maximum, so a change from 3.2 to 3.9 while
        /// available stays 3 is not reported.
        /// </summary>
        private void UpdateDiscreteResource()
        {
            int available = deck.AvailableResource;
            int total = deck.MaxResource;

            bool changed = lastAvailable != available || lastTotal != total;
            if (changed)
            {
                SetResourceStatus(deck.CurrentResource, deck.AvailableResource, deck.MaxResource);
                lastAvailable = available;
                lastTotal = total;
            }
        }

        /// <summary>
        /// Always receives all three values read fresh from the deck, whatever mode triggered the
        /// call.
        /// </summary>
        public abstract void SetResourceStatus(float curr, int available, int total);
    }
}
