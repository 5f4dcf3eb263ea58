/*
 * Sets the scale of the cursor end transform, either to a fixed size or growing with its distance
 * from the camera.
 */
namespace Assets.Game.UI.Cursors {
    using UnityEngine;

    internal class PointingScaler {
        public Transform tr;
        public Transform camTr;
        public float idleDistance;
        const float cursorSize = 1;

        Vector3 CreateRelativeCursorScale()
        {
            var dist = (camTr.position - tr.position).magnitude;
            // Scale is 1 at idleDistance and grows linearly: with idleDistance 2 and the cursor 4
            // away, s is 2, which keeps its apparent size constant. An idleDistance of zero makes
            // s infinite.
            var s = cursorSize * dist / idleDistance;
            return new Vector3(s, s, s);
        }

        Vector3 CreateAbsoluteCursorScale()
        {
            return new Vector3(cursorSize, cursorSize, cursorSize);
        }

        public void Apply(PointingScaleType m)
        {
            Vector3 r = Vector3.zero;

            switch (m) {
                case PointingScaleType.Absolute:
                    r = CreateAbsoluteCursorScale();
                    break;
                case PointingScaleType.Relative:
                    r = CreateRelativeCursorScale();
                    break;
                // An unlisted mode leaves r at zero, so the cursor is scaled down to nothing.
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            tr.localScale = r;
        }
    }
}
