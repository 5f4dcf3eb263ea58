namespace Assets.Game.Stages
{
    public enum AutoStartType
    {
        /// <summary>
        /// Always is 0, the value an unassigned AutoStartType field holds.
        /// </summary>
        Always,
        Manual,
        TutorialOnly,
    }
}
