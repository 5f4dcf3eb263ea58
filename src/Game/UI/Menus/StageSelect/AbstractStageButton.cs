/*
 * Base class for a stage-select button. When the button is enabled, it hides its images and name,
 * waits a delay staggered by stage index, then plays "Appear" before making the button clickable
 * again. ShowDisapearAnim disables input and plays "Disappear". UpdatePlayHistory reads the
 * stage's play record and unlock state, passes both to the subclass, and rebuilds a text summary
 * in detailinfo. Unity runs Awake before OnEnable, so the Animator is found before the coroutine
 * starts. With no Animator, both animations do nothing.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Players;
using Assets.Game.Stages;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.StageSelect{

    public abstract class AbstractStageButton : BaseBehaviour{

        [SerializeField]StageKey stageKey;
        public StageKey Key{ get{ return stageKey;} set{ stageKey = value;}}

        [SerializeField][Paragraph(3,15)]string detailinfo;
        [SerializeField]protected Image[] gears;
        [SerializeField]protected Button button;
        [SerializeField]protected Text nameText;

        /// <summary>
        /// Shared empty record used when the database has no row for this stage, so SetPlayHistory
        /// and the summary never receive null.
        /// </summary>
        private static readonly HistoryRow NullHistory = new HistoryRow();

        private Animator anim;

        public bool IsUnlocked{ get; private set; }
        public abstract void ShowGear(bool star1, bool star2, bool star3);
        protected abstract void SetPlayHistory(UnlockInfo unlock, HistoryRow history);

        void Awake(){
            anim = this.GetComponent<Animator>();
        }

        void OnEnable(){
            StartCoroutine(EnableButtonAfterApearAnim());
        }

        private void SetVisibility(bool visible){
            // Passing true also finds images on inactive children, and SetAllDirty marks each
            // graphic for redraw.
            var compos = this.GetComponentsInChildren<Image>(true);
            if( compos != null ){
                foreach( var compo in compos ){
                    compo.enabled = visible;
                    compo.SetAllDirty();
                }
            }
            if( this.nameText != null ){
                this.nameText.enabled = visible;
                this.nameText.SetAllDirty();
            }
        }

        public IEnumerator EnableButtonAfterApearAnim(){
            if( anim != null ){
                if( button != null ){
                    button.enabled = false;
                }

                SetVisibility(false);
                // If StageIndex is an integer, the division truncates, so buttons appear in groups
                // of four: indices 0–3 wait 0s, 4–7 wait 0.2s and 9 waits 0.4s.
                float appearDelay = 0.2f * (this.stageKey.StageIndex/4);
                yield return new WaitForSeconds(appearDelay);

                SetVisibility(true);
                anim.SetTrigger("Appear");
                yield return new WaitForAnimState(anim, "Appear");
                // Clears the trigger once the state is reached, so the trigger is not left set for
                // a later transition.
                anim.ResetTrigger("Appear");

                if( button != null ){
                    button.enabled = true;
                }
            }
        }

        public IEnumerator ShowDisapearAnim(){
            if( anim != null ){
                if( button != null ){
                    button.enabled = false;
                }

                // Turns visibility on first, because the images may still be hidden if this runs
                // during the appear delay.
                SetVisibility(true);
                anim.SetTrigger("Disappear");
                yield return new WaitForAnimState(anim, "Disappear");
                anim.ResetTrigger("Disappear");
            }
        }

        public void UpdatePlayHistory(){
            var history = HistoryDatabase.Instance.Model.Get(stageKey);
            if(history==null) history = NullHistory;

            var unlock = UnlockInfo.Create(this.stageKey);
            this.IsUnlocked = unlock.Value;
            
            SetPlayHistory(unlock, history);
            UpdateHistoryDetailInformation(history);
        }
    /// <summary>
    /// Produces the short name, then one line each for clear, play and star counts, for example
    /// "clear=2\nplay=5\nstar=1\n".
    /// </summary>
    protected void UpdateHistoryDetailInformation(HistoryRow history){
            var sb = new StringBuilder();

            sb.AppendLine(Key.ShortName);
            sb.AppendFormat("clear={0}\n", history.ClearCount);
            sb.AppendFormat("play={0}\n" , history.PlayCount );
            sb.AppendFormat("star={0}\n" , history.StarCount );
            this.detailinfo = sb.ToString();
        }
        
    }




}
