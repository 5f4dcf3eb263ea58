/*
 * Declares an empty StageFacade class with only a parameterless constructor.
 */
using Assets;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.Utils;
using Assets.Game.Players;

namespace Assets.Game.Stages
{
    public class StageFacade
    {
        public StageFacade() { }
    }
}
