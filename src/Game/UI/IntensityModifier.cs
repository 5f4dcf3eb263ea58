/*
 * Changes one float shader property on a single renderer through a MaterialPropertyBlock, so the
 * shared material asset keeps its value, and SetRatio scales that property relative to the shared
 * material's own value.
 */
namespace Assets.Game.UI {
    using UnityEngine;

    class IntensityModifier {
        private const string BakeIntensityKey = "_node_5599";
        private Renderer renderer;
        private MaterialPropertyBlock propBlock = new MaterialPropertyBlock();
        private Material sharedMaterial;

        public IntensityModifier(Renderer r)
        {
            this.renderer = r;
            sharedMaterial = renderer.sharedMaterial;

            if (!r.material.HasProperty(BakeIntensityKey)) {
                Debug.LogErrorFormat("{0}, {1} is not valid material property", r.name, BakeIntensityKey);
            }
            this.DefaultIntensity = sharedMaterial.GetFloat(BakeIntensityKey);
        }

        public float DefaultIntensity { get; private set; }

        public static IntensityModifier FromGameObject(GameObject obj)
        {
            // The object must carry a Renderer, because the constructor dereferences it.
            var r = obj.GetComponent<Renderer>();
            var im = new IntensityModifier(r);
            return im;
        }
        public void Set(float val)
        {
            // Reads the renderer's current block first, so any other per-renderer overrides
            // already in it are kept.
            renderer.GetPropertyBlock(propBlock);
            propBlock.SetFloat(BakeIntensityKey, val);
            renderer.SetPropertyBlock(propBlock);
        }

        public void SetRatio(float ratio)
        {
            // Example: a default of 2 with ratio 0.5 writes 1, and ratio 1 restores the original
            // value.
            var intensity = ratio * DefaultIntensity;
            Set(intensity);
        }

        public void Reset()
        {
            this.renderer.material = sharedMaterial;
        }

    }

}
