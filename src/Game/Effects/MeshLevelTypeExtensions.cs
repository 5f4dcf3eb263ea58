/*
 * Enum helpers for MeshLevelType, with High as its default level.
 */
using Assets.QuaneRio;

namespace Assets.Game.Effects
{
    public class MeshLevelTypeExtensions : EnumExtensions<MeshLevelType>
    {
        public const MeshLevelType Default = MeshLevelType.High;
    }
}
