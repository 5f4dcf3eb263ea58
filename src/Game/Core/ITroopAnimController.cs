namespace Assets.Game.Core
{
    /// <summary>
    /// Drives a troop's animator. Initialize binds it to an actor and returns the controller, so
    /// a call can follow: AnimController.Initialize(owner).SetKnockback().
    /// </summary>
    public interface ITroopAnimController
    {
        TroopAnimController Initialize(Actor actor);

        bool IsBlank { get; }

        void SetPick();
        void SetDrop(bool immediate);
        void SetDead();
        void SetAttack();
        void SetRun(bool immediate);
        void SetStop();
        void SetWin();
        void SetLose();
        void SetKnockback();
        void SetInitialIdle();
    }
}
