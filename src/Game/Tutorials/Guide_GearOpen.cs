/*
 * On the first Combat_ReadyFinish event, marks progress started, runs a combat popup chain for the
 * IntroduceGearUpgrade phase and marks a progress step when the chain finishes. It uses the same
 * attach, start and detach pattern as Guide_CombatBegin: Initialize attaches the handler, the
 * first matching event starts the tutorial, and the handler is then detached so it fires once. No
 * follow-up guide is started here.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zenject;

using Assets.QuaneRio.UI.Buttons;
using Assets.Game.Main;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Option;

namespace Assets.Game.Tutorials
{
    public class Guide_GearOpen : AbstractGuide
    {
        /// <summary>
        /// Defaults to true, unlike Guide_CombatBegin's flag. A value saved in the inspector
        /// replaces the default.
        /// </summary>
        [SerializeField]
        private bool _pauseRequired = true;

        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override Phase Phase { get { return PhaseKeys.IntroduceGearUpgrade; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }
        
        // Use this for initialization
        public override void Initialize()
        {
            this.AttachHandler();
        }

        protected override void OnSystemEvent(SystemEvent evt)
        {
            if (IsTutorialStarted)
                return;

            switch (evt.evt)
            {
                case (SystemEventType.Combat_ReadyFinish):
                    StartTutorial();
                    DetachHandler();
                    break;
            }
        }

        protected override IEnumerator BeginTutorial()
        {
            MarkProgressStart();
            yield return BeginPopupChainTutorial_Combat();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
        
        protected override void OnTutorialFinish() 
        {
            MarkProgressStep();
        }
    }
}
