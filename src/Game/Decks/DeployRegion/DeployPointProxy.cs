/*
 * Forwards calls to two marker components and decides which one is active. Radius updates choose
 * the current marker, while Show and Hide only set a flag. Refresh reconciles the flag with the
 * current marker after every change, so the calls work in any order.
 */
using UnityEngine;

namespace Assets.Game.Decks.DeployRegion
{
    /// <summary>
    /// One deploy marker for the callers over the single-range and multi-range markers: a single
    /// radius uses the single marker, several radii the multi marker; the other one stays hidden.
    /// Both follow the same position.
    /// </summary>
    public class DeployPointProxy : IDeployPoint
    {
        readonly SingleRangeDeployPoint single;
        readonly MultiRangeDeployPoint multi;
        AbstractDeployPoint current;
        /// <summary>
        /// The proxy's own flag, because the hidden marker's inactive object cannot tell whether
        /// the proxy is meant to be shown.
        /// </summary>
        bool visible;

        public DeployPointProxy(SingleRangeDeployPoint single, MultiRangeDeployPoint multi)
        {
            this.single = single;
            this.multi = multi;
            this.current = single;
        }

        public bool Visible
        {
            get { return visible; }
        }

        public Vector3 Position
        {
            get { return current.transform.position; }
            // Both markers are moved so that a later switch does not leave the newly current one
            // at an old spot.
            set
            {
                single.transform.position = value;
                multi.transform.position = value;
            }
        }

        public void Show()
        {
            visible = true;
            Refresh();
        }

        public void Hide()
        {
            visible = false;
            Refresh();
        }

        public void SetRotationAsIdentity()
        {
            single.transform.rotation = Quaternion.identity;
            multi.transform.rotation = Quaternion.identity;
        }

        public void UpdateRadius(float radius)
        {
            single.UpdateRadius(radius);
            current = single;
            Refresh();
        }

        public void UpdateRadius(float[] radii)
        {
            multi.UpdateRadius(radii);
            current = multi;
            Refresh();
        }

        void Refresh()
        {
            // For example, when visible with multi current, single hides and multi shows. When not
            // visible, both hide.
            if (visible && current == single) single.Show(); else single.Hide();
            if (visible && current == multi) multi.Show(); else multi.Hide();
        }
    }
}
