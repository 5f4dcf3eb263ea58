namespace Zenject
{
    // Use DiContainer.BindInstaller to directly bind in this object into a container
    // Useful for skippable features of your game such as installing different modes
    // for debugging
    public interface IInstaller
    {
        void InstallBindings();
        /// <summary>
        /// IsEnabled lets a bound installer be skipped without being unbound.
        /// </summary>
        bool IsEnabled { get; }
    }
}
