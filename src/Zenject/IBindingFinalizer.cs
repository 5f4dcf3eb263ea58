/*
 * Declares a binding finalizer applied to a container, with a flag for copying it into all
 * subcontainers.
 */
namespace Zenject
{
    public interface IBindingFinalizer
    {
        bool CopyIntoAllSubContainers { get; }
        void FinalizeBinding(DiContainer container);
    }
}
