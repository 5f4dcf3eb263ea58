namespace Assets.Game.Effects
{
    /// <summary>
    /// The colour effects an actor can show. ActorColorEffect keeps one settings slot per value,
    /// indexed by the value, so the distinct values run from 0 without gaps. The second names are
    /// the ones spells, towers and the UI use for the same effects (ActorColorEffect.Construct
    /// puts e.g. the pick-hover settings in the Blink_FriendHit slot).
    /// </summary>
    public enum ActorColorType
    {
        None = 0,
        Blink_FriendHit,
        Blink_Fireball,
        Blink_Lightning,
        Hover_Rage,
        Hover_Heal,
        Blink_Heal,
        Blink_Rage,
        Hover_PlayerTower,
        Blink_OpponentTower,

        PickHover = Blink_FriendHit,
        FireballHover = Blink_Fireball,
        LightningHover = Blink_Lightning,
        RageHover = Hover_Rage,
        HealHover = Hover_Heal,
        HealBlink = Blink_Heal,
        RageBlink = Blink_Rage,
        OpponentTowerHitBlink = Blink_OpponentTower,
    }
}
