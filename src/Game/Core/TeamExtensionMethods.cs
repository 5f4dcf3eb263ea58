namespace Assets.Game.Core
{
    /// <summary>
    /// Instance-syntax form (team.OtherTeam()) of TeamExtensions.OtherTeam.
    /// </summary>
    public static class TeamExtensionMethods
    {
        public static Team OtherTeam(this Team t)
        {
            return TeamExtensions.OtherTeam(t);
        }
    }
}
