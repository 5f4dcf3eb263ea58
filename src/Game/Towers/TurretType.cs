/*
 * Enumerates turret kinds: two commander tower parts and two enemy camps.
 */
namespace Assets.Game.Towers
{
    public enum TurretType
    {
        CommanderTowerMain,
        CommanderTowerSub,
        EnemyCamp01,
        EnemyCamp02,

    }
}
