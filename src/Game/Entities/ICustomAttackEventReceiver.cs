namespace Assets.Game.Entities
{
    /// <summary>
    /// A component on a troop that reacts to the start and end of its attack motion (trails,
    /// effects). TroopFacade finds them with GetComponents.
    /// </summary>
    public interface ICustomAttackEventReceiver
    {
        void OnAttackMotionBegin();
        void OnAttackMotionEnd();
    }
}
