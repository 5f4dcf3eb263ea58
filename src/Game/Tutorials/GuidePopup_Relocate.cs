/*
 * Guides the player to move their troop past the enemy's. The guide line's tr1 point follows the
 * first Alpha troop every frame. Each Combat_Relocate_Success event resumes the game and compares
 * x positions; once the player troop is further along x, the popup moves on and stops listening.
 * Input is limited to troop picking while active.
 */
using System.Collections;
using Assets.Game.Entities;
using UnityEngine;
using Assets.Game.Core;
using Assets.Game.Installers.Tutorials;
using Assets.Game.UI.Combat;
using Assets.Game.UI;
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Main;

namespace Assets.Game.Tutorials
{
    class GuidePopup_Relocate : AbstractTutorialPopup
    {
        #region 인스펙터할당

        public GameObject guideLine;

        #endregion

        private TutorialTrajectoryMeshBuilder trajectory;

        private Actor _playerTroop;
        private Actor _opponentTroop;

        private Coroutine curveCoroutine;

        /// <summary>
        /// Returns the cached troop while it lives; otherwise replaces it with index 0 of the Alpha
        /// list. With no Alpha troops it returns null and leaves the cache as it was. The `as` cast
        /// yields null if that entity is not an Actor.
        /// </summary>
        private Actor GetPlayerTroop()
        {
            if (_playerTroop == null
                ||!_playerTroop.Alive)
            {
                WorldModel world = WorldModel.Instance;
                if (world.GetTroopCount(Team.Alpha)==0)
                {
                    return null;
                }
                _playerTroop = world.GetTroops(Team.Alpha)[0] as Actor;
            }
            return _playerTroop;
        }

        /// <summary>
        /// Unlike GetPlayerTroop, a cached opponent is kept even after it dies; it is refetched
        /// only while the cache is null.
        /// </summary>
        private Actor GetOpponentTroop()
        {
            if (_opponentTroop == null)
            {
                WorldModel world = WorldModel.Instance;
                if (world.GetTroopCount(Team.Bravo)==0)
                {
                    return null;
                }
                _opponentTroop = world.GetTroops(Team.Bravo)[0] as Actor;
            }
            return _opponentTroop;
        }

        /// <summary>
        /// Fetched in Awake so the builder is ready before OnEnable starts BeginUpdateCurve and
        /// before Start seeds tr1.
        /// </summary>
        void Awake()
        {
            trajectory = guideLine.GetComponent<TutorialTrajectoryMeshBuilder>();
            Debug.Assert(trajectory!=null);
        }

        /// <summary>
        /// Needs an Alpha troop to exist; its position seeds tr1. Showing the line also releases
        /// the wait at the top of BeginUpdateCurve.
        /// </summary>
        void Start()
        {
            Actor player = GetPlayerTroop();
            Debug.Assert(player != null);
            guideLine.SetActive(true);
            trajectory.tr1.position = player.transform.position;
            trajectory.BuildMesh();
            SystemEventDispatcher dispatcher = SystemEventDispatcher.Instance;
            dispatcher.OnSystemEvent += Dispatcher_OnSystemEvent;
        }

        void OnEnable()
        {
            curveCoroutine = StartCoroutine(BeginUpdateCurve());
        }

        void OnDisable()
        {
            if (curveCoroutine!=null)
            {
                StopCoroutine(curveCoroutine);
                curveCoroutine = null;
            }
        }

        IEnumerator BeginUpdateCurve()
        {
            while (!guideLine.activeSelf)
            {
                yield return null;
            }
            // prev starts at the seeded tr1 position, so the mesh is rebuilt only after the troop
            // actually moves; frames without a troop are skipped and leave prev unchanged.
            Vector3 prev = trajectory.tr1.position;
            while (true)
            {
                yield return null;
                Actor troop = GetPlayerTroop();
                if (troop == null)
                {
                    continue;
                }
                Vector3 trooppos = troop.transform.position;
                if (prev != trooppos)
                {
                    trajectory.tr1.position = trooppos;
                    trajectory.BuildMesh();
                }
                prev = trooppos;
            }
        }

        /// <summary>
        /// The game is resumed on each relocate success, whether or not Check then finds the troop
        /// past the opponent.
        /// </summary>
        private void Dispatcher_OnSystemEvent(SystemEvent evt)
        {
            switch (evt.evt)
            {
                case SystemEventType.Combat_Relocate_Success:
                    GamePauser.Instance.Resume();
                    Check();
                    break;
            }
        }

        /// <summary>
        /// 플레이어 유닛의 x 좌표가 상대편 유닛의 x 좌표에 비해
        /// 높은지 체크한다.
        /// </summary>
        private void Check()
        {
            Actor player = GetPlayerTroop();
            Actor opponent = GetOpponentTroop();
            if (player == null)
            {
                return;
            }
            if (opponent == null)
            {
                return;
            }

            Vector3 playerpos = player.transform.position;
            Vector3 opponentpos = opponent.transform.position;
            // Strictly greater x is required: a player at 3.0 with an opponent at 3.0 does not
            // advance.
            if (playerpos.x > opponentpos.x)
            {
                MoveNextPopup();
                SystemEventDispatcher dispatcher = SystemEventDispatcher.Instance;
                dispatcher.OnSystemEvent
                    -= Dispatcher_OnSystemEvent;
            }
        }

        public override void OnEnter()
        {
            InputStateStack.Instance.PushState();
            CombatInputController.SetEnableAllControllers(false);
            CombatInputController.PickTroop.SetEnableStrategy(true);
        }

        public override void OnExit()
        {
            InputStateStack.Instance.PopState();
            CombatInputController.PickTroop.SetEnableStrategy(true);
            guideLine.SetActive(false);
        }
    }
}
