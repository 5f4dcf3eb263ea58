/*
 * Sets a renderer's material render queue to a tag value plus an offset once, at Start. The tag
 * values match the queue numbers they carry, e.g. AlphaTest 2450 with offset 5 gives 2455.
 */
using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.Effects;
using UnityEngine;

namespace Assets.Game.Util {
  public enum RenderQueueTags { 
    Geometry = 2000,
    AlphaTest = 2450
  }
  public class RenderQueueTagsExtensions : EnumExtensions<RenderQueueTags> {
    public const RenderQueueTags Default = RenderQueueTags.Geometry;
  }
  public class RenderQueueModifier : MonoBehaviour{
    public int offset;
    public RenderQueueTags renderQuqueTag = RenderQueueTags.Geometry;

    [SerializeField]
    Renderer targetRenderer;
    [SerializeField]
    bool modifySharedMaterial; 

    [ReadonlyExposeProperty]
    public int RenderQueue{
      get {
        return (int)renderQuqueTag + offset;
      }
    }
    
    void Start() {      
      Apply();
    }

    void Apply() {
      if (targetRenderer == null) {
        // With no target set, every Renderer returned by GetComponentsInChildren, this object's
        // included, is changed.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach(var renderer in renderers) {
          ModifyRenderQueue(renderer);
        }
      } else {
        ModifyRenderQueue(targetRenderer);
      }
    }
    void ModifyRenderQueue(Renderer r) {
      Material material = null;
      // Changing sharedMaterial affects every renderer that uses that material asset, while
      // Renderer.material gives this renderer its own instance of the material.
      if (modifySharedMaterial) {
        material = r.sharedMaterial;
      } else {
        material = r.material;
      }
      material.renderQueue = RenderQueue;
    }
  } //-- end class RenderQueueModifier
}
