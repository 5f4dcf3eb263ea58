/*
 * Combat guide for the challenge-introduction phase that starts once on Combat_ReadyFinish. It
 * waits for the Fireball spell's cooldown to fill, pauses delayForTwinklingTime seconds, then
 * marks progress started and runs its popup chain. Finishing marks progress finished, and by
 * default it does not pause the game.
 */
using System.Collections;
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using UnityEngine;
using Zenject;

namespace Assets.Game.Tutorials
{
    public class Guide_Challenge: AbstractGuide
    {
        [SerializeField]
        private bool _pauseRequired = false;
        [SerializeField]
        public float delayForTwinklingTime = 0.6f;

        public override Phase Phase
        {
            get { return PhaseKeys.IntroduceChallenge; }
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
            AttachHandler();
        }

        protected override void OnSystemEvent(SystemEvent evt)
        {
            // Starts at most once: the started flag and the handler detach both block later ready
            // events.
            if (IsTutorialStarted) { return; }

            switch (evt.evt)
            {
                case SystemEventType.Combat_ReadyFinish:
                    StartTutorial();
                    DetachHandler();
                    break;
            }
        }

        /// <summary>
        /// Polls every frame until the given type's cooldown reaches a normalized value of 1; the
        /// type comes from the name table, not from the hand.
        /// </summary>
        IEnumerator BeginWaitSpell(EntityType enttype)
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            FixedDeck deck = player.spellDeck;
            CooltimeManager cooltimerMgr = CooltimeManager.Instance;

            SecondCooltimer cooltimer = cooltimerMgr.GetCooltimer(enttype);
            //처음 한번만 대기
            while (cooltimer.NormalizedValue < 1)
            {
                yield return null;
            }
        }

        protected override IEnumerator BeginTutorial()
        {
            EntityType enttype = NameEntityTypeTable.Instance.Spell_Fireball;

            // Yielding the nested enumerator runs it to completion inside this coroutine before
            // the delay starts.
            yield return BeginWaitSpell(enttype);

            #region 해금 시 보여질 시간

            yield return new WaitForSeconds(delayForTwinklingTime);

            #endregion

            MarkProgressStart();

            yield return BeginPopupChainTutorial_Combat();
        }

        /// <summary>
        /// Required on every stage type, as only the default branch exists.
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
            MarkProgressFinish();
        }
    }
}
