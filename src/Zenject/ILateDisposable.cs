/*
 * Declares a late disposal hook that takes no arguments.
 */
namespace Zenject
{
    public interface ILateDisposable
    {
        void LateDispose();
    }
}
