/*
 * In Awake, reads TotalCount from each listed EnumExtensions<T> so that each generic type's static
 * initialization runs no later than this component's Awake.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.MathLib;
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Spells;
using Assets.Game.UI.Combat.Panels;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Root;
using UnityEngine;

namespace Assets.Game.Util {
  class EnumExtensionInitializer : MonoBehaviour {
    void Awake() {
      // The summed count is discarded and only the access matters; an enum that needs the same
      // early setup has to be added here as another line.
      int count = 0;
      count += EnumExtensions<Axis3D>.TotalCount;
      count += EnumExtensions<PlatformType>.TotalCount;
      count += EnumExtensions<LanguageType>.TotalCount;
      count += EnumExtensions<RenderQueueTags>.TotalCount;
      count += EnumExtensions<EntityType>.TotalCount;
      count += EnumExtensions<Team>.TotalCount;
      count += EnumExtensions<EntityCategory>.TotalCount;
      count += EnumExtensions<SpellType>.TotalCount;
      count += EnumExtensions<DeployType>.TotalCount;
      count += EnumExtensions<SpellStartMode>.TotalCount;
      count += EnumExtensions<CombatUIStateType>.TotalCount;
      count += EnumExtensions<PointingStateType>.TotalCount;
      count += EnumExtensions<MenuStateType>.TotalCount;
      count += EnumExtensions<RootMenuButtonType>.TotalCount;
      count += EnumExtensions<MeshLevelType>.TotalCount;
    }
  }
}
