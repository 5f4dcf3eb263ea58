namespace Assets.Game.Core
{
    /// <summary>
    /// The voice and sound set of a troop, parsed from the troop sheet's sAudio column by name.
    /// Sound tables are arrays indexed by the value, so the distinct values run from 0 up without
    /// gaps. Player_Vbot is the other spelling of Player_VBot, used by the VBot voice installer.
    /// </summary>
    public enum TroopAudioType
    {
        None = 0,

        Opponent_Archer,
        Opponent_Boss,
        Opponent_FlailKnight,
        Opponent_GeneralArcher,
        Opponent_GeneralFlailKnight,
        Opponent_GeneralSkeletonWarrior,
        Opponent_GeneralWarrior,
        Opponent_SkeletonWarrior,
        Opponent_Warrior,

        Player_Bomber,
        Player_HammerKart,
        Player_MasterLi,
        Player_Rascal,
        Player_VBot,
        Player_Wimbledon,

        Player_Vbot = Player_VBot,
    }
}
