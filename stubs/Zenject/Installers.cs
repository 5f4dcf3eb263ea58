// Stand-in for the Zenject dependency-injection library (Zenject): MonoInstaller and
// ScriptableObjectInstaller, the bases of the game's installers. Both implement the shipped
// Zenject.IInstaller; `Container` is injected by the context (or by container.Inject(installer))
// before InstallBindings runs.
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; set; }

        /// <summary>A disabled installer component is skipped by the context.</summary>
        public virtual bool IsEnabled { get { return enabled; } }

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public virtual bool IsEnabled { get { return true; } }

        public virtual void InstallBindings()
        {
        }
    }
}
