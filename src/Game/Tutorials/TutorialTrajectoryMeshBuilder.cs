/*
 * Builds a ribbon mesh along a ballistic arc between two transforms, in edit mode as well as play
 * mode. CreatePoints samples the arc from the settings' gravity, flight time and time step.
 * TrajectoryRenderer.CreateMeshes turns those points into meshes of the given width. BuildMesh
 * then combines the first two meshes into this object's MeshFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Vexe.Runtime.Types;

using Assets.Game.UI.Combat.Pieces;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.Tutorials
{
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    [ExecuteInEditMode]
    class TutorialTrajectoryMeshBuilder : BaseBehaviour
    {
        public Transform tr1;
        public Transform tr2;

        [SerializeField]
        private Settings settings;

        [Serializable]
        public class Settings : ICloneable
        {
            public float width            = 1f;

            /// <summary>
            /// dt is the sampling step in seconds of flight and must be positive. gravity is the
            /// vertical acceleration, where negative values pull down. floatingDuration is the
            /// total flight time from the first point to the second.
            /// </summary>
            public float dt               = 0.01f;
            public float gravity          = -10f;
            public float floatingDuration = 1f;

            public object Clone()
            {
                return new Settings()
                {
                    width            = width,
                    dt               = dt,

                    gravity          = gravity,
                    floatingDuration = floatingDuration,
                };
            }

            /// <summary>
            /// Equality compares all four fields by value through Equals.
            /// </summary>
            public static bool operator ==(Settings a, Settings b)
            {
                return a.Equals(b);
            }
            public static bool operator !=(Settings a, Settings b)
            {
                return !(a == b);
            }
            /// <summary>
            /// XOR of the four field hashes; settings whose fields are equal produce equal hashes,
            /// which matches Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return
                    width.GetHashCode() ^
                    dt.GetHashCode() ^
                    gravity.GetHashCode() ^
                    floatingDuration.GetHashCode();
            }
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (object.ReferenceEquals(this, obj))
                {
                    return true;
                }
                if (this.GetType() != obj.GetType())
                {
                    return false;
                }

                Settings other = (Settings)obj;
                bool ret = true;

                ret = ret && this.width == other.width;
                ret = ret && this.dt == other.dt;

                ret = ret && this.gravity == other.gravity;
                ret = ret && this.floatingDuration == other.floatingDuration;

                return ret;
            }
        }

        void Start()
        {
            BuildMesh();
        }

        /// <summary>
        /// Horizontal motion runs at the constant speed distance / floatingDuration along the flat
        /// direction from p1 to p2. Vertical height above p1 is 0.5·g·t² + b·t.
        /// </summary>
        private Vector3[] CreatePoints(Vector3 p1, Vector3 p2, Settings settings)
        {
            float dt               = settings.dt;
            float gravity          = settings.gravity;
            float floatingDuration = settings.floatingDuration;
            Debug.Assert(dt > 0.0f);

            float deltaHeight = p2.y - p1.y;
            // b is chosen so the height at t = floatingDuration equals p2.y - p1.y, since 0.5gT² +
            // (ΔH/T - 0.5gT)T = ΔH. Example: g = -10, T = 1 and ΔH = 0 give b = 5, so the arc
            // peaks at t = 0.5 with a height of 1.25.
            float yintercept = -(0.5f * gravity * floatingDuration - deltaHeight / floatingDuration );

            Vector3 vt = p2 - p1;
            // Zeroing y keeps the direction and distance flat. When p1 and p2 share x and z, the
            // axis is zero and the arc goes straight up and down.
            vt.y = 0;
            float distance = vt.magnitude;
            float velocity = distance / floatingDuration;
            Vector3 axis = vt.normalized;
            List<Vector3> list = new List<Vector3>();

            // Samples run from t = 0 to just under floatingDuration. The cast truncates, and p2 is
            // appended as the exact endpoint, so the defaults give about 100 samples plus p2.
            int index = (int)(floatingDuration / dt);
            for (int i = 0; i < index; i++)
            {
                float t = dt * i;
                Vector3 horizontalOffset = axis * t * velocity;
                float height = 0.5f * gravity * t * t + yintercept * t;
                Vector3 verticalOffset = new Vector3(0, height, 0);

                Vector3 v = p1 + horizontalOffset + verticalOffset;
                list.Add(v);
            }
            list.Add(p2);

            return list.ToArray();
        }

        [Show]
        public bool BuildMesh()
        {
            if (tr1 == null)
            {
                return false;
            }
            if (tr2 == null)
            {
                return false;
            }

            // Local positions are used as they are, and the combine step uses the identity matrix,
            // so the vertices sit in this object's local space.
            Vector3[] points = CreatePoints(tr1.localPosition, tr2.localPosition, settings);
            Mesh[] meshes = TrajectoryRenderer.CreateMeshes(points, settings.width);

            Matrix4x4 identity = Matrix4x4.identity;
            CombineInstance[] ci = new CombineInstance[]
            {
                new CombineInstance { mesh = meshes[0], transform = identity },
                new CombineInstance { mesh = meshes[1], transform = identity },
            };

            MeshFilter mf = this.transform.MustGetComponent<MeshFilter>();
            // In play mode mf.mesh gives this filter its own mesh instance. In edit mode the
            // shared mesh is written instead, and one is created first when the filter has none.
            if (Application.isPlaying)
            {
                mf.mesh.CombineMeshes(ci);
            }
            else
            {
                Mesh sharedMesh = mf.sharedMesh;
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                    mf.sharedMesh = sharedMesh;
                }

                mf.sharedMesh.CombineMeshes(ci);
            }

            return true;
        }
    }
}
