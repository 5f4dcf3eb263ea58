/*
 * Moves the crane every frame to a world point chosen from the pointing device's current state. In
 * the idle state that point is a fixed distance ahead of the pointer. Over GUI it is just in front
 * of the panel cursor, and when looking at the ground it is the pointer's end transform. A
 * coroutine started on enable waits until both the PointingDevice and CraneDevice singletons
 * exist, then calls Tick every frame until the component is disabled.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    class CranePositionController : MonoBehaviour
    {

        Coroutine tickCoroutine;
        [SerializeField]
        float _idleDistance=10;
        [SerializeField]
        float panelCursorOffset = 0.5f;

        public float IdleDistance
        {
            get { return _idleDistance; }
            set { _idleDistance = value; }
        }
        /// <summary>
        /// Squared so that GetGuiPosition can compare it against sqrMagnitude without a square
        /// root; an IdleDistance of 10 gives 100.
        /// </summary>
        public float SqrIdleDistance
        {
            get { return IdleDistance * IdleDistance; }
        }

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginTick());
        }

        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }

        IEnumerator BeginTick()
        {
            while (!CheckTickCoroutineCondition())
            {
                yield return null;
            }

            while (true)
            {
                Tick();
                yield return null;
            }
        }

        bool CheckTickCoroutineCondition()
        {
            if (PointingDevice.Instance == null)
            {
                return false;
            }
            if (CraneDevice.Instance == null)
            {
                return false;
            }
            return true;
        }

        void Tick()
        {
            PointingDevice pointing = PointingDevice.Instance;
            PointingStateType pt = pointing.CurrentStateType;

            // Stays at the origin if the state is none of the three handled cases.
            Vector3 goalPosition = Vector3.zero;

            switch (pt)
            {
                case PointingStateType.Idle:
                    {
                        goalPosition = GetIdlePosition();
                    }
                    break;
                case PointingStateType.Gui:
                    {
                        goalPosition = GetGuiPosition();
                    }
                    break;
                case PointingStateType.LookGround:
                    {
                        goalPosition = pointing.EndTr.position;
                    }
                    break;
                default:
                    Debug.Assert(false, "unknown pointing type");
                    break;
            }
            Debug.Assert(transform.parent == null,"집게는 애미가 없어야한다. 그러면 로컬 좌표계를 월드좌표계처럼 쓸수있다");
            // localPosition works as a world position only because the object has no parent, which
            // the assert above checks.
            transform.localPosition = goalPosition;
        }

        Vector3 GetIdlePosition()
        {
            PointingDevice pointing = PointingDevice.Instance;
            Transform t = pointing.transform;
            Vector3 fwd = t.forward;
            Vector3 p = t.position;
            float dist = IdleDistance;
            // For example, a pointer at (0, 1, 0) facing (0, 0, 1) with IdleDistance 10 gives (0,
            // 1, 10).
            Vector3 goalPosition = p + dist * fwd;
            return goalPosition;
        }
        Vector3 GetGuiPosition()
        {
            var pintr = CustomGvrPointerInputModule.Instance;
            GameObject cursorObj = pintr.GetCursorObj();
            var pd = PointingDevice.Instance;
            Debug.Assert(cursorObj != null, "cannot find panel cursor");
            Vector3 defaultGoal = GetIdlePosition();

            // A hidden panel cursor falls back to the idle position.
            if(cursorObj.gameObject.activeSelf == false)
            {
                return defaultGoal;
            }

            Transform pointTr = PointingDevice.Instance.transform;
            Vector3 pp = pointTr.position;
            Vector3 cp = cursorObj.transform.position;
            float sqrdist = (pp - cp).sqrMagnitude;
            // A cursor farther away than IdleDistance also falls back. With a distance of 10, a
            // cursor 12 units away gives 144 > 100 and uses the idle point.
            if (SqrIdleDistance < sqrdist)
            {
                return defaultGoal;
            }

            Vector3 look_fwd = pointTr.forward;
            // Pulls the crane back toward the viewer along the pointer's forward direction, so it
            // sits panelCursorOffset units (0.5 by default) in front of the cursor.
            Vector3 goalPosition = cp - panelCursorOffset * look_fwd;

            return goalPosition;
        }
    }
}
