namespace Assets.Game.UI.Popups
{
    public enum PopupHandlerType
    {
        /// <summary>
        /// Dummy is 0, the value an unassigned PopupHandlerType holds.
        /// </summary>
        Dummy,
        MainMenu_GotoManage,//out of stage

    }
}
