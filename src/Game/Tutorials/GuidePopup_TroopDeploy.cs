/*
 * Teaches troop deployment. The guide line is hidden at injection and shown in Start. The troop
 * deck is then topped up to the cost of TroopBase01, and the popup polls every 0.1 s of real time
 * until Alpha has any troop before moving on. Only troop deployment is enabled between OnEnter and
 * OnExit, and OnExit hides the line.
 */
using System.Collections;
using Assets.Game.Decks;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.UI.Combat;
using UnityEngine;
using Zenject;

namespace Assets.Game.Tutorials
{
    class GuidePopup_TroopDeploy : AbstractTutorialPopup
    {

        #region 인스펙터 할당
        
        public GameObject guideLine;
        #endregion

        [Inject]
        public void ConstructPopup()
        {
            Debug.Assert(guideLine != null, "guide line not assigned");
            guideLine.SetActive(false);
        }

        void Start()
        {
            #region 가이드 라인 설정

            guideLine.SetActive(true);

            #endregion

            #region Deploy 설정

            StartCoroutine(BeginCheckDeploy());

            #endregion
        }
        
        /// <summary>
        /// Gains only the shortfall: a cost of 4 with 1 available gains 3, leaving 4; nothing is
        /// gained when enough is already there.
        /// </summary>
        void FillResource()
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            FixedDeck deck = player.troopDeck;
            EntityEntryAccessor baseEntry
                = EntityEntryAccessorFactory.Instance.Get(Core.EntityType.TroopBase01);
            int cost = baseEntry.Cost;
            if (deck.AvailableResource < cost)
            {
                int needResCount = cost - deck.AvailableResource;
                deck.GainResource(needResCount);
            }
            Debug.Assert(deck.AvailableResource >= cost);
        }

        IEnumerator BeginCheckDeploy()
        {
            FillResource();

            WorldModel world = WorldModel.Instance;
            // Any Alpha troop in the world ends the wait, whatever its type; one already present
            // passes the first check after a single 0.1 s wait.
            while (world.GetTroopCount(Core.Team.Alpha) == 0)
            {
                yield return new WaitForSecondsRealtime(0.1f);
            }

            MoveNextPopup();

            yield break;
        }

        public override void OnEnter()
        {
            InputStateStack.Instance.PushState();
            CombatInputController.SetEnableAllControllers(false);
            CombatInputController.DeployTroop.SetEnableStrategy(true);
        }

        public override void OnExit()
        {
            InputStateStack.Instance.PopState();
            CombatInputController.DeployTroop.SetEnableStrategy(true);
            guideLine.SetActive(false);
        }
    }
}
