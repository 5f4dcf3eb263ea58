// Stand-in for the Unity engine (UnityEngine): rendering assets - Material, MaterialPropertyBlock, Shader, Texture, Texture2D,
// Sprite, Font, PhysicMaterial. Nothing is drawn: a material is a dictionary of named shader properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public Shader() { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (var pair in source.m_Properties) m_Properties[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        // No shader source is loaded, so a property exists once it has been set.
        public bool HasProperty(string propertyName) => m_Properties.ContainsKey(propertyName);

        public void SetFloat(string propertyName, float value) => m_Properties[propertyName] = value;
        public float GetFloat(string propertyName) => m_Properties.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;
        public void SetColor(string propertyName, Color value) => m_Properties[propertyName] = value;
        public void SetTexture(string propertyName, Texture value) => m_Properties[propertyName] = value;
        public Texture GetTexture(string propertyName) => m_Properties.TryGetValue(propertyName, out object v) ? v as Texture : null;
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public bool isEmpty => m_Values.Count == 0;
        public void Clear() => m_Values.Clear();
        public void SetFloat(string name, float value) => m_Values[name] = value;
    }

    public class Texture : Object
    {
        [field: SerializeField] public virtual int width { get; set; }
        [field: SerializeField] public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Nothing here sets texture, rect or uv, so every Sprite gives a null texture, a zero Rect
        /// and an empty uv array, unlike Unity, where a sprite's texture, rect and UVs come from
        /// the texture it was made from.
        /// </summary>
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2[] uv { get; private set; } = new Vector2[0];
    }

    public sealed class Font : Object
    {
        public Font() { }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
    }
}
