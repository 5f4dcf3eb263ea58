/*
 * Holds references to named bones and anchor points of a character model (head, pelvis, feet,
 * spine, neck and a kill-reward position) and exposes them through read-only properties. The
 * inspector-visible AutoConnect fills each reference that is still empty by searching the object's
 * descendants for a list of candidate names. References that are already assigned are kept as they
 * are.
 */
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Core
{
    public class KnownActorTransforms : BaseBehaviour
    {
        [SerializeField]
        private Transform _headTr;

        [SerializeField]
        private Transform _pelvisTr;

        [SerializeField]
        private Transform _leftFootTr;

        [SerializeField]
        private Transform _rightFootTr;

        [SerializeField]
        private Transform _spineTr;

        [SerializeField]
        private Transform _neckTr;

        [SerializeField]
        private Transform _killRewardTr;


        public Transform Head { get { return _headTr; } }

        public Transform Pelvis { get { return _pelvisTr; } }

        public Transform LeftFoot { get { return _leftFootTr; } }

        public Transform RightFoot { get { return _rightFootTr; } }

        public Transform Spine { get { return _spineTr; } }

        public Transform Neck { get { return _neckTr; } }

        public Transform KillReward { get { return _killRewardTr; } }



        [Show]
        private void AutoConnect()
        {
            // Each field is passed in as its own previous value, so a manual assignment survives
            // and only null fields are searched.
            _headTr = FindByNames(HeadNames, _headTr);
            _killRewardTr = FindByNames(KillRewardNames, _killRewardTr);
            _pelvisTr = FindByNames(PelvisNames, _pelvisTr);
            _leftFootTr = FindByNames(LeftFootNames, _leftFootTr);
            _rightFootTr = FindByNames(RightFootNames, _rightFootTr);
            _spineTr = FindByNames(SpineNames, _spineTr);
            _neckTr = FindByNames(NeckNames, _neckTr);
        }
        
        /// <summary>
        /// Candidate names are tried in the order listed.
        /// </summary>
        private static readonly string[] HeadNames = { "Bip001 Head", "Bone_head" };
        private static readonly string[] PelvisNames = { "Bip001 Pelvis", };
        private static readonly string[] LeftFootNames = { "Bip001 L Foot", };
        private static readonly string[] RightFootNames = { "Bip001 R Foot", };
        private static readonly string[] SpineNames = { "Bip001 Spine", };
        private static readonly string[] NeckNames = { "Bip001 Neck", };
        private static readonly string[] KillRewardNames = { "KillRewardPos", };

        /// <summary>
        /// Returns prev at once when it is set. Otherwise it tries each name in turn and keeps the
        /// first descendant that FindDeepChild resolves, or returns null if none match. For
        /// HeadNames, "Bip001 Head" wins over "Bone_head" when both exist.
        /// </summary>
        private Transform FindByNames(string[] names, Transform prev)
        {
            if (prev != null) { return prev; }

            Transform found = null;
            foreach (var name in names)
            {
                if (found == null)
                {
                    found = transform.FindDeepChild(name);
                }
            }
            return found;
        }
    }
}
