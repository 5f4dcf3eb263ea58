/*
 * Defines the combat UI states, whose int values index CombatUIManager's view array, and an empty
 * extension class typed on this enum.
 */
using Assets.QuaneRio;

namespace Assets.Game.UI.Combat
{
	[ExtensibleEnum]
	public enum CombatUIStateType
    {
        None = 0,
        Ready = 1,
        Combat = 2,
        Menu = 3,
        Finish_Win = 4,
        Finish_Lose = 5,
        Finish = 7,
        Finish_Max = Finish + 100,
    }
}

namespace Assets.Game.UI.Combat.Panels
{
    public class CombatUIStateTypeExtensions : EnumExtensions<CombatUIStateType>
    {
    }
}
