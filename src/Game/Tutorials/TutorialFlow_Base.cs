/*
 * Base component for a tutorial flow. Zenject calls the subclass's injected Construct, which
 * resolves guide objects through RegisterGuideByTypes and makes them children of this object. On
 * Start the flow destroys itself when its stage does not match; otherwise combat flows first wait
 * until the world and the player's main tower exist, and then the subclass's Initialize runs.
 * Guides point back through Flow, and the step table tracks progress per phase and sends analytics
 * events for start, each step and completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Zenject;
using Vexe.Runtime.Types;

using Assets.QuaneRio.Extensions;

using Assets.Game.Core;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Entities;
using Assets.Game.AI.Actors;
using Assets.Game.Arena;
using Assets.Game.Stages;
using Assets.Game.UI;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.UI.Cursors;
using Assets.Game.Util;

namespace Assets.Game.Tutorials
{
    public abstract class TutorialFlow_Base : BaseBehaviour
    {
        // ========================================
        #region field

        [SerializeField]
        private string      stageName = string.Empty;
        AbstractGuide[] _guides = null;

        #endregion
        // ========================================
        #region property

        public abstract GuideType GuideType { get; }
        protected AbstractGuide[] Guides
        {
            get
            {
                return _guides;
            }
            // Setting the array reparents every guide under this object and activates it; a null
            // array throws in the loop.
            set
            {
                _guides = value;
                foreach (AbstractGuide guide in _guides)
                {
                    guide.SetParent(this.gameObject);
                    guide.gameObject.SetActive(true);
                }
            }
        }

        #endregion
        // ========================================
        #region initialization

        protected void RegisterGuideByTypes(DiContainer container, Type[] types)
        {
            List<AbstractGuide> list = new List<AbstractGuide>();
            foreach (Type t in types)
            {
                // A missing binding, or a result that is not an AbstractGuide, is reported only by
                // Debug.Assert.
                var guide = container.TryResolve(t);
                Debug.Assert(guide != null);

                var abstractGuide = guide as AbstractGuide;
                Debug.Assert(abstractGuide != null);

                list.Add(abstractGuide);
            }

            Guides = list.ToArray();

            // Each guide receives this flow as its back-reference only after all guides have been
            // parented and activated.
            foreach (AbstractGuide g in Guides)
            {
                g.Flow = this;
            }
        }

        /// <summary>
        /// An empty stageName means the flow is required on every stage. A non-empty name must
        /// equal the current stage's StageName exactly, using an ordinal string compare.
        /// </summary>
        protected bool IsRequired()
        {
            if (stageName.Length > 0)
            {
                StageKey current = LaunchableStageRegistry.Current.StageKey;
                if (current.StageName != stageName)
                {
                    return false;
                }
            }

            return true;
        }

        private void Start()
        {
            // A flow that is not needed removes its whole GameObject, including the guides,
            // because the Guides setter parented them here.
            if (IsRequired() == false)
            {
                GameObject.Destroy(this.gameObject);
                return;
            }

            StartCoroutine(BeginInitialize());
        }

        /// <summary>
        /// Only combat flows poll, once per frame, until CheckGameReady succeeds. Other types reach
        /// Initialize straight away inside Start, because the coroutine runs synchronously up to
        /// its first yield.
        /// </summary>
        private IEnumerator BeginInitialize()
        {
            if (this.GuideType == GuideType.Combat)
            {
                while (!CheckGameReady())
                {
                    yield return null;
                }
            }

            Initialize();
        }

        /// <summary>
        /// Ready means WorldModel.Instance exists and its known cache already holds the main alpha
        /// tower, which the Bootcamp flow reads without a null check.
        /// </summary>
        private bool CheckGameReady()
        {
            WorldModel world = WorldModel.Instance;
            if (world == null)
            {
                return false;
            }

            Actor playerTower = world.KnownCache.TowerMainAlpha;
            if (playerTower == null)
            {
                return false;
            }

            return true;
        }

        protected abstract void Initialize();

        #endregion
        // ========================================
        #region tutorial step

        private Dictionary<Phase, int> stepTable = new Dictionary<Phase, int>();
        /// <summary>
        /// Sentinel step value that marks a phase as finished; both ProgressStep and
        /// SetPhaseAsFinish stop when they find it.
        /// </summary>
        private const int Step_Finished = 999;

        /// <summary>
        /// Phases that were never started are ignored. Example: after SetPhaseAsStart the stored
        /// step is 1, so the first call sends step 1 and stores 2, and the next call sends 2.
        /// </summary>
        public void ProgressStep(Phase p)
        {
            int step;
            if (stepTable.TryGetValue(p, out step))
            {
                if (step == Step_Finished)
                {
                    return;
                }

                int currentStep = GetNextStep(p);
                AnalyticsHelper.SendEvent_TutorialStep(p, currentStep);
            }
        }

        /// <summary>
        /// Each phase is meant to start once per flow, but only an assertion checks this. A second
        /// call resets the step to 1 and sends the start event again.
        /// </summary>
        public bool SetPhaseAsStart(Phase p)
        {
            Debug.Assert(!stepTable.ContainsKey(p));
            stepTable[p] = 1;

            AnalyticsHelper.SendEvent_TutorialStart(p);

            return true;
        }

        /// <summary>
        /// Returns false for a phase that was never started or is already finished, so the
        /// completion event is sent at most once per phase.
        /// </summary>
        public bool SetPhaseAsFinish(Phase p)
        {
            if (!stepTable.ContainsKey(p))
            {
                return false;
            }

                int step = stepTable[p];
                if (step == Step_Finished)
                {
                    return false;
                }
                stepTable[p] = Step_Finished;

            AnalyticsHelper.SendEvent_TutotiralComplete(p);

            return true;
        }

        /// <summary>
        /// Works as a post-increment: it returns the stored step and stores the next one. The
        /// caller has already confirmed the key exists.
        /// </summary>
        private int GetNextStep(Phase p)
        {
            bool hasValue = true;
            Debug.Assert(stepTable.ContainsKey(p) == hasValue);

            int ret = stepTable[p];
            stepTable[p] = ret + 1;
            return ret;
        }

        #endregion
        // ========================================
    }
}
