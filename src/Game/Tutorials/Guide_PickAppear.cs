/*
 * Started by Guide_PickIntro, since Initialize is empty and sets up no trigger. It restores the
 * relocate spell piece's enable flags, switches the crane display to Relocate with its guide set
 * to idle, then runs a combat popup chain. When the chain finishes, it marks a progress step and,
 * after delayForNextGuide seconds, starts Guide_Relocate.
 */
using System.Collections;

using UnityEngine;

using Zenject;

using Assets.Game.Stages;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Menus.Option;
using Assets.Game.UI.Combat.Pieces;

namespace Assets.Game.Tutorials
{
    public class Guide_PickAppear : AbstractGuide
    {
        #region declarations
        
        [SerializeField]
        private bool _pauseRequired;

        private Guide_Relocate nextGuide;

        [SerializeField]
        private float delayForNextGuide = 1.0f;
        #endregion


        public override Phase Phase { get { return PhaseKeys.IntroducePick; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        [Inject]
        public void Construct(Guide_Relocate next)
        {
            nextGuide = next;
        }

        // Use this for initialization
        public override void Initialize()
        {
            
        }

        protected override IEnumerator BeginTutorial()
        {
            // Set up before the popup chain starts, so the relocate piece and the crane are
            // already in relocate mode when the first popup appears.
            var piece = SpellPieceFacade.Relocate;
            piece.RestoreEnableFlags();

            var crane = CraneDevice.Instance;
            crane.Renderer.SetDisplayType(CraneDisplayType.Relocate);
            crane.Guide.SetAsIdle();


            // let's start tutorial
            yield return BeginPopupChainTutorial_Combat();
        }
        
        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
        
        protected override void OnTutorialFinish() 
        {
            MarkProgressStep();
            StartCoroutine(BeginNextTutorial());
        }

        private IEnumerator BeginNextTutorial()
        {
            yield return new WaitForSeconds(delayForNextGuide);
            nextGuide.StartTutorial();
        }
    }
}
