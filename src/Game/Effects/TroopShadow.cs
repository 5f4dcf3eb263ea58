/*
 * Builds ground shadows for a troop from its bone transforms: optional discs under each foot and
 * under the body, and a stretched shadow spanning both feet. AutoConnect fills any bone reference
 * still empty by searching the parent entity's hierarchy for named bones. Awake then asserts the
 * three bones are set and creates each enabled shadow through the factory methods and prefabs
 * inherited from BaseEntityShadow. OnDrawGizmos previews the same shapes flattened onto the y = 0
 * plane, so sizes can be tuned in the editor without creating any shadows.
 */
namespace Assets.Game.Effects
{
  using System;

  using Assets.QuaneRio.Extensions;
  using Assets.Game.Entities;

  using UnityEngine;

  using Vexe.Runtime.Types;

  using Object = UnityEngine.Object;

  internal class TroopShadow : BaseEntityShadow
  {
    /// <summary>
    /// Foot and body sizes are each passed as both width and depth of the attached shadow, so each
    /// shadow has an equal footprint on both ground axes.
    /// </summary>
    public float footShadowSize = 0.5f;
    public float bodyShadowSize = 1f;

    /// <summary>
    /// Thickness and length ratio for the stretched shadow; StretchMeshShadow.CalculateScale
    /// combines them with the left-to-right foot vector.
    /// </summary>
    public float stretchedThinkness = 0.5f;
    public float stretchedLengthRatio = 3f;

    public Transform leftFootTr;
    public Transform rightFootTr;
    public Transform bodyTr;

    public bool useFootShadow;
    public bool useBodyShadow;
    public bool useStretchedShadow;
    
    public AttachedMeshShadow leftFootShadow;
    public AttachedMeshShadow rightFootShadow;
    public AttachedMeshShadow bodyShadow;
    public StretchMeshShadow stretchShadow;
    
    /// <summary>
    /// The three flags are independent, so any mix of foot, body and stretched shadows can be
    /// active at once; the bone references must be set beforehand, either by hand or by
    /// AutoConnect.
    /// </summary>
    private void Awake()
    {
      Debug.Assert(leftFootTr != null, "cannot find leftFootTr");
      Debug.Assert(rightFootTr != null, "cannot find rightFootTr");
      Debug.Assert(bodyTr != null, "cannot find bodyTr");

      if (useFootShadow)
      {
        // Both feet share the foot prefab and footShadowSize, so the two foot shadows come out
        // identical apart from the bone they follow.
        this.leftFootShadow = this.CreateAttachedMeshShadow(
          this.leftFootTr,
          this.footShadowSize,
          this.footShadowSize,
          this.attachedMeshFootShadowPrefab);
        this.rightFootShadow = this.CreateAttachedMeshShadow(
          this.rightFootTr,
          this.footShadowSize,
          this.footShadowSize,
          this.attachedMeshFootShadowPrefab);
      }

      if (useBodyShadow)
      {
        bodyShadow = this.CreateAttachedMeshShadow(
          this.bodyTr,
          this.bodyShadowSize,
          this.bodyShadowSize,
          this.attachedMeshBodyShadowPrefab);
      }

      // The stretched shadow takes both foot bones, so it spans whatever distance and direction
      // separates the feet.
      if (useStretchedShadow)
      {
        stretchShadow = this.CreateStretchedMeshShadow(
          this.leftFootTr,
          this.rightFootTr,
          this.stretchedThinkness,
          this.stretchedLengthRatio);
      }
    }

    /// <summary>
    /// Needs a parent transform, because the bone search starts at the parent's GameObject; only
    /// empty references are filled, so bones assigned by hand are kept.
    /// </summary>
    [Vexe.Runtime.Types.Show]
    public override void AutoConnect()
    {
      base.AutoConnect();

      var tr = this.transform;
      var parentTr = tr.parent;
      var entGo = parentTr.gameObject;

      // If the named bone is not found, the shadow's own transform is used instead, so after this
      // method none of the three references is null and the asserts in Awake pass.
      if (this.bodyTr == null)
      {
        var bodyTrName = "Bip001 Pelvis";
        this.bodyTr = GameObjectExtensions.SafeGetTransform(GameObjectExtensions.FindDeep(entGo, bodyTrName, false));
        if (this.bodyTr == null)
        {
          this.bodyTr = tr;
        }
      }
      if (this.leftFootTr == null)
      {
        var leftFootTrName = "Bip001 L Foot";
        this.leftFootTr = GameObjectExtensions.SafeGetTransform(GameObjectExtensions.FindDeep(entGo, leftFootTrName, false));
        if (this.leftFootTr == null)
        {
          this.leftFootTr = tr;
        }
      }

      if (this.rightFootTr == null)
      {
        var rightFootTrName = "Bip001 R Foot";
        this.rightFootTr = GameObjectExtensions.SafeGetTransform(GameObjectExtensions.FindDeep(entGo, rightFootTrName, false));
        if (this.rightFootTr == null)
        {
          this.rightFootTr = tr;
        }
      }
    }

    /// <summary>
    /// Foot discs are red with radius footShadowSize, the body disc is green with radius
    /// bodyShadowSize, and the stretched shadow is a blue flat box.
    /// </summary>
    private void OnDrawGizmos()
    {
      if (this.useFootShadow)
      {
        var color = Color.red;
        var radius = this.footShadowSize;
        var scale = new Vector3(radius, 0.01f, radius);
        if (this.leftFootTr != null)
        {
          var pos = this.leftFootTr.position;
          // Zeroing y projects the bone onto the ground plane, so the disc stays on the ground
          // however high the foot is lifted.
          pos.y = 0f;
          var trs = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one);
          DebugExtension.DrawCircle(pos, color, radius);
        }
        if (this.rightFootTr != null)
        {
          var pos = this.rightFootTr.position;
          pos.y = 0f;
          var trs = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one);
          DebugExtension.DrawCircle(pos, color, radius);
        }
      }

      if (this.useBodyShadow)
      {
        var color = Color.green;
        var radius = this.bodyShadowSize;
        var scale = new Vector3(radius, 0.01f, radius);
        if (this.bodyTr != null)
        {
          var pos = this.bodyTr.position;
          pos.y = 0f;
          var trs = Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one);
          DebugExtension.DrawCircle(pos, color, radius);
        }
      }

      if (this.useStretchedShadow)
      {
        if (this.leftFootTr != null && this.rightFootTr != null)
        {
          var color = Color.blue;
          var leftPos = this.leftFootTr.position;
          var rightPos = this.rightFootTr.position;
          // Example: left foot at (0, 1, 0) and right foot at (2, 1, 0) give a box centred at (1,
          // 0, 0) with a flattened direction of (2, 0, 0).
          var pos = (leftPos + rightPos) * 0.5f;
          pos.y = 0f;
          var vec = rightPos - leftPos;
          vec.y = 0f;
          var rot = StretchMeshShadow.CalculateRotation(vec);
          var scale = StretchMeshShadow.CalculateScale(
            vec,
            this.stretchedThinkness,
            this.stretchedLengthRatio);
          var trs = Matrix4x4.TRS(pos, rot, scale);
          // The unit cube with a 0.01 height is shaped by the rotation and scale from the same
          // StretchMeshShadow helpers, so the preview uses the runtime math.
          DebugExtension.DrawLocalCube(trs, new Vector3(1f, 0.01f, 1f), color);
        }
      }
    }
  }
}
