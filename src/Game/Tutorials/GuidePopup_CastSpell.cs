/*
 * Guides the player through casting a spell in combat. Start shows a guide line and sets its tr2
 * point to the first living Bravo troop, or to the Bravo main tower if there is none. It then tops
 * up the spell deck's resource and fills the cooldown of the spell in hand slot 0, and waits until
 * the world holds any spell before moving to the next popup. Between OnEnter and OnExit, input is
 * limited to spell deployment, and OnExit hides the line.
 */
using System;
using System.Collections;
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Entities;
using Assets.Game.Installers.Tutorials;
using Assets.Game.Players;
using UnityEngine;
using Zenject;
using Assets.Game.UI.Combat;

namespace Assets.Game.Tutorials
{
    class GuidePopup_CastSpell : AbstractTutorialPopup
    {
        #region 인스펙터 할당
        /// <summary>
        /// Must be assigned in the inspector and must carry a TutorialTrajectoryMeshBuilder;
        /// ConstructPopup asserts it and hides it.
        /// </summary>
        public GameObject guideLine;
        #endregion
            
        private TutorialTrajectoryMeshBuilder trajectory;

        #region 설정
        /// <summary>
        /// 이 튜토리얼에서 사용할 스펠 타입.
        /// </summary>
        [SerializeField]
        EntityType spellType;
        #endregion

        /// <summary>
        /// Runs when the popup is injected; hiding the line here keeps it off until Start shows it
        /// again.
        /// </summary>
        [Inject]
        public void ConstructPopup()
        {
            Debug.Assert(guideLine != null, "guide line not assigned");
            guideLine.SetActive(false);
            trajectory = guideLine.MustGetComponent<TutorialTrajectoryMeshBuilder>();
        }
        
        void Start()
        {
            #region 가이드 라인 설정

            guideLine.SetActive(true);
            WorldModel world = WorldModel.Instance;
            Actor bravoMainTower = world.KnownCache.TowerMainBravo;
            Vector3 to = bravoMainTower.transform.position;
            // Only the first alive Bravo troop in list order is targeted; with no troops, or none
            // alive, `to` keeps the main tower position.
            if (world.GetTroopCount(Team.Bravo) > 0)
            {
                SafeList<Entity> bravoSide = world.GetTroops(Team.Bravo);
                for (int i = 0; i < bravoSide.Count; ++i)
                {
                    Entity bravoUnit = bravoSide[i];
                    if (bravoUnit.Alive)
                    {
                        to = bravoUnit.transform.position;
                        break;
                    }
                }
            }
            // BuildMesh is called after the point moves so the curve mesh is rebuilt from the new
            // position.
            trajectory.tr2.position = to;
            trajectory.BuildMesh();

            #endregion

            StartCoroutine(BeginCheck());
        }

        /// <summary>
        /// Grants only the shortfall: with a cost of 5 and 3 available it gains 2, leaving exactly
        /// 5; when enough is available nothing changes. spellType must already be set, which
        /// BeginCheck does first.
        /// </summary>
        void FillSpellResource()
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            FixedDeck deck = player.spellDeck;
            EntityEntryAccessor spellEntry
                = EntityEntryAccessorFactory.Instance.Get(spellType);
            int cost = spellEntry.Cost;
            if (deck.AvailableResource < cost)
            {
                int needResCount = cost - deck.AvailableResource;
                deck.GainResource(needResCount);
            }
            Debug.Assert(deck.AvailableResource >= cost);
        }

        /// <summary>
        /// Fills the cooldown for spellType, so it must be called after spellType is taken from the
        /// hand card.
        /// </summary>
        void FillSpellCooltime()
        {
            CooltimeManager cooltimerManager =
                CooltimeManager.Instance;
            cooltimerManager.FillCooltime(spellType);
        }

        IEnumerator BeginCheck()
        {
            #region 사용할 스펠 선택

            FixedDeck deck = StandalonePlayer.Instance.spellDeck;

            // Hand slot 0 is taken as the tutorial spell; the assertion requires it to be a spell
            // type, and spellType is overwritten from it, replacing any inspector value.
            EntityCard card;
            deck.GetHandCard(0, out card);
            Debug.Assert(EntityTypeExtensions.SpellUnitTypeSet.Contains(card.EntType), "튜토리얼 스펠이 있어야한다");
            spellType = card.EntType;

            #endregion

            #region 게임 환경설정

            FillSpellResource();
            FillSpellCooltime();

            #endregion
            
            #region 스펠 구현 대기

            WorldModel world = WorldModel.Instance;
            // Polls once per frame; any spell present in the world ends the wait, not only the
            // selected type.
            while (world.GetSpellCount() == 0)
            {
                yield return null;
            }

            #endregion

            MoveNextPopup();

            yield break;
        }

        /// <summary>
        /// The state is pushed before every controller is disabled, and OnExit pops it; only spell
        /// deployment stays enabled in between.
        /// </summary>
        public override void OnEnter()
        {
            InputStateStack.Instance.PushState();
            CombatInputController.SetEnableAllControllers(false);
            CombatInputController.DeploySpell.SetEnableStrategy(true);
        }

        public override void OnExit()
        {
            InputStateStack.Instance.PopState();
            CombatInputController.DeploySpell.SetEnableStrategy(true);
            guideLine.SetActive(false);
        }
    }
}
