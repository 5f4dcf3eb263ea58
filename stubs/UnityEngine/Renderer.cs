// Stand-in for the Unity engine (UnityEngine): Renderer and its kinds, and MeshFilter. Nothing is drawn; settings are
// stored, renderer.material instances a material this renderer did not instance itself (as Unity does), bounds are the
// mesh bounds in world space.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_SharedMaterial;
        private Material m_MaterialInstance;
        private MaterialPropertyBlock m_PropertyBlock;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        [field: SerializeField] public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        [field: SerializeField] public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_SharedMaterial;
            set => m_SharedMaterial = value;
        }

        public Material material
        {
            get
            {
                if (m_SharedMaterial != m_MaterialInstance && m_SharedMaterial != null)
                {
                    m_SharedMaterial = new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                    m_MaterialInstance = m_SharedMaterial;
                }
                return m_SharedMaterial;
            }
            set => m_SharedMaterial = value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null || properties.isEmpty) { m_PropertyBlock = null; return; }
            m_PropertyBlock = new MaterialPropertyBlock();
            foreach (var pair in properties.m_Values) m_PropertyBlock.m_Values[pair.Key] = pair.Value;
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (m_PropertyBlock != null)
                foreach (var pair in m_PropertyBlock.m_Values) dest.m_Values[pair.Key] = pair.Value;
        }

        internal virtual Mesh BoundsMesh
        {
            get { var filter = GetComponent<MeshFilter>(); return filter != null ? filter.sharedMesh : null; }
        }

        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = mesh.bounds;
                Vector3 lo = local.min, hi = local.max;
                Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
                return world;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        internal override Mesh BoundsMesh => sharedMesh;
    }

    public class TrailRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        internal override Mesh BoundsMesh => null;
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        private bool m_MeshInstanced;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set { m_Mesh = value; m_MeshInstanced = false; }
        }

        // As in Unity: the first read gives this filter its own copy of the shared mesh (or a new empty mesh).
        public Mesh mesh
        {
            get
            {
                if (!m_MeshInstanced)
                {
                    m_Mesh = m_Mesh == null ? new Mesh() : m_Mesh.Duplicate(m_Mesh.name + " Instance");
                    m_MeshInstanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_MeshInstanced = true; }
        }
    }
}
