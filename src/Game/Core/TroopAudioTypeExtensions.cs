/*
 * Reports whether a troop audio type loops while moving; only Player_HammerKart does.
 */
using Assets.QuaneRio;

namespace Assets.Game.Core
{
internal class TroopAudioTypeExtensions: EnumExtensions<TroopAudioType>
{
	public static bool IsMovingLoop( TroopAudioType t )
	{
		if( t == TroopAudioType.Player_HammerKart)
		{
			return true;
		}

		return false;
	}
}
}
