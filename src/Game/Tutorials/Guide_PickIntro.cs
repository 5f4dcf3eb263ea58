/*
 * Waits until the Alpha team has a troop, then counts changes in that troop's health. After
 * hitcount changes and a further delayForTutorial seconds, it marks progress started and runs a
 * combat popup chain. When the chain finishes, it marks another step and starts Guide_PickAppear
 * with no delay. The check coroutine is started from Initialize.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zenject;

using Assets.Game.Stages;
using Assets.Game.Entities;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Menus.Option;
using Assets.Game.Core;

namespace Assets.Game.Tutorials
{
    public class Guide_PickIntro : AbstractGuide
    {
        #region declarations
        
        [SerializeField]
        private bool _pauseRequired;
        
        [SerializeField]
        private int hitcount = 3;

        private Guide_PickAppear nextGuide;

        [SerializeField]
        private float delayForTutorial = 0.3f;
        #endregion

        public override Phase Phase { get { return PhaseKeys.IntroducePick; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        [Inject]
        public void Construct(Guide_PickAppear next)
        {
            nextGuide = next;
        }
        
        // Use this for initialization
        public override void Initialize ()
        {
            StartCoroutine(BeginCheck());
        }

        private IEnumerator BeginCheck()
        {
            // Only the first Alpha troop is watched. If it is not an Actor, the as cast leaves
            // actor null and polling continues the next frame.
            Actor actor = null;
            while (actor == null)
            {
                yield return null;

                var world = WorldModel.Instance;
                if (world.GetTroopCount(Team.Alpha) == 0)
                {
                    continue;
                }
                
                var troop = world.GetTroops(Team.Alpha)[0];
                actor = troop as Actor;
            }
            
            // The list starts with the current health and gains an entry whenever health differs
            // from the last one recorded. Example with hitcount 3: health 100, 90, 80, 70 gives
            // Count 4, and the loop exits after the third change. A rise counts as a change too.
            // Health is truncated to int, so a drop that stays within the same whole number is not
            // counted.
            List<int> hplist = new List<int>() {(int)actor.Health.Value};
            while (hplist.Count <= hitcount)
            {
                var last = hplist[hplist.Count - 1];
                var curr = (int)actor.Health.Value;
                if (last != curr)
                {
                    hplist.Add(curr);
                }

                yield return null;
            }
            
            // 3회 공격 받음
            yield return new WaitForSeconds(delayForTutorial);

            // Together with the step in BeginTutorial and the one in OnTutorialFinish, this guide
            // records a start followed by two steps.
            MarkProgressStart();
            StartTutorial();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }

        protected override IEnumerator BeginTutorial()
        {
            MarkProgressStep();
            yield return BeginPopupChainTutorial_Combat();
        }
        
        protected override void OnTutorialFinish() 
        {
            MarkProgressStep();
            nextGuide.StartTutorial();
        }
    }
}
