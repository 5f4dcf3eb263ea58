/*
 * Declares a fixed-step tick callback that takes no arguments.
 */
namespace Zenject
{
    public interface IFixedTickable
    {
        void FixedTick();
    }
}
