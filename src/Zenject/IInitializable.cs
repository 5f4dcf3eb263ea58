/*
 * Declares an initialization hook that takes no arguments.
 */
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
