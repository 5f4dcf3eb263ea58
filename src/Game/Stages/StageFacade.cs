using Assets;
using Assets.QuaneRio.Input;
using Assets.QuaneRio.Input.Actions;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Screens;
using Assets.QuaneRio.UI.Triggers;
using Assets.QuaneRio.Utils;
using Assets.Game.Players;
using Assets.Game.Users;
using Assets.Game.Users.DB;
using UnityEngine.Assertions;

namespace Assets.Game.Stages
{
    /// <summary>
    /// Holds no state and no members apart from the constructor.
    /// </summary>
    public class StageFacade
    {
        public StageFacade() { }
    }
}
