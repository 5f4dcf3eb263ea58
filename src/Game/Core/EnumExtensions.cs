/*
 * Per-enum helper classes built on EnumExtensions for Team, EntityCategory and DeployType. Only
 * TeamExtensions adds code: OtherTeam swaps Alpha and Bravo and maps any other value to None.
 */
using Assets.QuaneRio;

namespace Assets.Game.Core
{
    #region team
    public class TeamExtensions : EnumExtensions<Team>
    {
        public static Team OtherTeam(Team t)
        {
            switch (t)
            {
                case Team.Alpha: return Team.Bravo;
                case Team.Bravo: return Team.Alpha;
                default: return Team.None;
            }
        }
    }
    #endregion team

    #region category
    public class EntityCategoryExtensions : EnumExtensions<EntityCategory>
    {

    }
    #endregion category

    #region DeployType
    public class DeployTypeExtensions : EnumExtensions<DeployType>
    {

    }
    #endregion DeployType
}
