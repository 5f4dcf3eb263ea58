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
        /// <summary>
        /// No start trigger: the combat starts as soon as the scene is ready.
        /// </summary>
        Nothing,
    }
}
