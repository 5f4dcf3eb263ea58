/*
 * Switches the crane mesh between a normal and a relocate material and keeps CraneDevice
 * consistent with the choice. Relocate makes the crane rotatable and sets the guide's idle mode to
 * Relocate; normal turns rotation off and sets the idle guide to Hide. The choice comes from the
 * saved player model or from the current launchable stage's player config, depending on which
 * update method is called. In both cases the deciding test is whether the config has the relocate
 * spell, and Awake starts in the normal display.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Players;
using Assets.Game.Stages;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Cursors
{
    [DefineCategory("material", "^mtl_")]
    public class CraneRenderer : BaseBehaviour
    {
        [SerializeField]
        Material mtl_normal;
        [SerializeField]
        Material mtl_relocate;
        [SerializeField]
        SkinnedMeshRenderer smr;

        CraneDisplayType _displayType;

        public CraneDisplayType DisplayType
        {
            get { return _displayType; }
        }

        void Awake()
        {
            Debug.Assert(mtl_normal != null, "cannot find normal material");
            Debug.Assert(mtl_relocate != null, "cannot find relocate material");
            Debug.Assert(smr != null, "cannot find skinned mesh renderer");

            // If CraneDevice.Instance does not exist yet, UpdateCraneConfig returns early and only
            // the material is applied here.
            SetDisplayType(CraneDisplayType.Normal);
        }

        public void SetDisplayType(CraneDisplayType t)
        {
            // Any value other than the two handled ones leaves the material and DisplayType
            // unchanged.
            switch (t)
            {
                case CraneDisplayType.Normal:
                    {
                        SetAsNormal();
                    }
                    break;
                case CraneDisplayType.Relocate:
                    {
                        SetAsRelocate();
                    }
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
        }

        [Show]
        void SetAsNormal()
        {
            smr.material = mtl_normal;
            // DisplayType is set before UpdateCraneConfig because that method reads it to choose
            // the crane settings.
            _displayType = CraneDisplayType.Normal;
            UpdateCraneConfig();
        }
        [Show]
        void SetAsRelocate()
        {
            smr.material = mtl_relocate;
            _displayType = CraneDisplayType.Relocate;
            UpdateCraneConfig();
        }

        [Show]
        void AutoConnect()
        {
            if (mtl_normal == null)
            {
                mtl_normal = AssetFinder.FindMaterial("C_Ui_Tongs_01");
            }
            if (mtl_relocate == null)
            {
                mtl_relocate = AssetFinder.FindMaterial("C_Ui_Tongs_02");
            }
            if (smr == null)
            {
                smr = GetComponentInChildren<SkinnedMeshRenderer>();
            }
        }

        public void UpdateMaterialByDatabase()
        {
            var model = PlayerPersistentDatabase.Instance.Model;
            // Builds a player config from the persistent player model, so
            // PlayerPersistentDatabase.Instance must exist.
            PlayerConfig config = model.CreatePlayerConfig();

            bool hasRelocateSpell = config.HasRelocateSpell();
            if (hasRelocateSpell)
            {
                SetDisplayType(CraneDisplayType.Relocate);
            }
            else
            {
                SetDisplayType(CraneDisplayType.Normal);
            }

            UpdateCraneConfig();
        }

        public void UpdateMaterialByLaunchableStage()
        {
            Debug.Assert(LaunchableStageRegistry.Current != null, "스테이지 정보 없네?");

            // Uses the config of the stage registered as current, so that stage must be set before
            // this is called.
            PlayerConfig config = LaunchableStageRegistry.Current.PlayerConfig;
            bool hasRelocateSpell = config.HasRelocateSpell();
            if (hasRelocateSpell)
            {
                SetDisplayType(CraneDisplayType.Relocate);
            }
            else
            {
                SetDisplayType(CraneDisplayType.Normal);
            }
        }

        void UpdateCraneConfig()
        {
            CraneDevice crane = CraneDevice.Instance;
            if (crane == null)
            {
                return;
            }

            // Changes only IdleMode, not the visible guide; CursorConfigure calls Guide.SetAsIdle
            // afterwards to show it. The null checks on Guide let this run before the guide
            // exists.
            switch (DisplayType)
            {
                case CraneDisplayType.Normal:
                    {
                        crane.Rotatable = false;
                        if (crane.Guide != null)
                        {
                            crane.Guide.IdleMode = CraneGuideMode.Hide;
                        }
                    }
                    break;
                case CraneDisplayType.Relocate:
                    {
                        crane.Rotatable = true;
                        if (crane.Guide != null)
                        {
                            crane.Guide.IdleMode = CraneGuideMode.Relocate;
                        }
                    }
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
        }
    }
}
