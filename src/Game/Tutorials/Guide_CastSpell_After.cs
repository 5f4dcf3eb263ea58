/*
 * Follow-up combat guide in the skill-introduction phase with no trigger of its own:
 * Guide_CastSpell starts it after a delay, and it only runs its popup chain. It does not pause by
 * default, and finishing records no progress.
 */
using System.Collections;
using Assets.Game.Main;
using Assets.Game.Stages;
using UnityEngine;
using Zenject;


namespace Assets.Game.Tutorials
{
    public class Guide_CastSpell_After : AbstractGuide
    {
        [SerializeField]
        private bool _pauseRequired = false;

        public override Phase Phase
        {
            get { return PhaseKeys.IntroduceSkill; }
        }

        public override GuideType GuideType
        {
            get { return GuideType.Combat; }
        }

        public override bool PauseRequired
        {
            get { return _pauseRequired; }
        }

        [Inject]
        public void Construct()
        {

        }

        public override void Initialize()
        {

        }

        protected override IEnumerator BeginTutorial()
        {
            yield return BeginPopupChainTutorial_Combat();
        }

        /// <summary>
        /// Required on every stage type, since only the default branch exists.
        /// </summary>
        protected override bool IsRequired(StageKey key)
        {
            StageType type = key.stype;
            switch (type)
            {
                default:
                    return true;
            }
        }

        protected override void OnTutorialFinish()
        {

        }
    }
}
