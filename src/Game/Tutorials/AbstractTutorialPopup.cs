/*
 * Base for one modal popup within a TutorialPopupChain, which Initialize binds. MoveNextPopup
 * hides and pops this popup from the UI manager. If the chain has a next popup, it shows and
 * pushes it, reports it to the chain and makes it current; if not, it sets Chain.Done, which ends
 * the guide's wait loop. OnBackButtonPressed always returns true.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.UI;
using Assets.Game.Main;
using Assets.Game.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Tutorials
{
    public abstract class AbstractTutorialPopup : AbstractModalPanel
    {
        protected AbstractTutorialPopup() {}

        TutorialPopupChain _chain;
        protected TutorialPopupChain Chain { get { return _chain; } }

        public Text text;

        public virtual void Initialize( TutorialPopupChain chain )
        {
            this._chain = chain;
        }

        [Inject]
        public void Construct()
        {
        }

        [Show]
        void AutoConnect()
        {
            if (text == null)
            {
                text = GetComponentInChildren<Text>();
            }
        }

        public override bool OnBackButtonPressed()
        {
            return true;
        }

        [Vexe.Runtime.Types.Show]
        public void MoveNextPopup()
        {
            // The next popup is looked up before this one is hidden and popped, so the chain still
            // finds it by this popup.
            var nextPopup = Chain.GetNextPopup(this);

            gameObject.SetActive(false);
            UIMgr.PopModal();

            if (nextPopup != null)
            {
                nextPopup.gameObject.SetActive(true);
                UIMgr.PushModal(nextPopup);

                Chain.OnMoveNextPopup(nextPopup);

                Chain.CurrentPopup = nextPopup;
            }
            else
            {
                // chain 가 아예 없는 경우 혹은 모든 chain 을 마친 경우 마무리를 수행한다.
                Chain.Done = true;
            }
        }
    }
}
