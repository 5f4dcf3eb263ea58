/*
 * Enumerates two enemy tower variants, A and B.
 */
namespace Assets.Game.Stages
{
    public enum EnemyTowerType
    {
        A,
        B,
    }
}
