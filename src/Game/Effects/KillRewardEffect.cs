namespace Assets.Game.Effects
{
    /// <summary>
    /// The pooled money effect shown over a killed opponent; the caller sets the amount on
    /// KillReward.
    /// </summary>
    public class KillRewardEffect : BaseEffect
    {
        public Game.UI.Combat.KillReward KillReward;
    }
}
