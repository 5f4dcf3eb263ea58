namespace Zenject
{
    /// <summary>
    /// Declares a late tick callback that takes no arguments.
    /// </summary>
    public interface ILateTickable
    {
        void LateTick();
    }
}
