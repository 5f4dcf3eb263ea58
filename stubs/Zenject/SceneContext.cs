// Stand-in for the Zenject dependency-injection library (Zenject): SceneContext, the driver that
// creates a scene's container, runs its installers, injects the scene's MonoBehaviours, calls
// IInitializable.Initialize in BindExecutionOrder order and then ITickable.Tick / IFixedTickable.FixedTick /
// ILateTickable.LateTick from the player loop. ProjectContext is reduced to a parent container.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        /// <summary>
        /// The container every SceneContext without its own parent uses as parent (the project-wide
        /// bindings, seen across scenes). Set it from a host or a test; null means none.
        /// </summary>
        public static DiContainer ParentContainer;

        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        /// <summary>A context whose container becomes this one's parent (else ParentContainer).</summary>
        public SceneContext ParentContext;

        /// <summary>Run from Awake when installers are already set (e.g. on a cloned, configured prefab).</summary>
        public bool autoRun = true;

        public DiContainer Container { get; private set; }

        public bool HasRun { get; private set; }

        List<ITickable> tickables = new List<ITickable>();
        List<IFixedTickable> fixedTickables = new List<IFixedTickable>();
        List<ILateTickable> lateTickables = new List<ILateTickable>();
        List<IGuiRenderable> guiRenderables = new List<IGuiRenderable>();

        protected virtual void Awake()
        {
            if (autoRun && !HasRun && (Installers.Count > 0 || ScriptableObjectInstallers.Count > 0))
                Run();
        }

        public void Run()
        {
            if (HasRun)
                throw new ZenjectException("SceneContext '" + name + "' has already run");
            HasRun = true;

            var parent = ParentContext != null ? ParentContext.Container : ParentContainer;
            Container = new DiContainer(parent);

            // Installers: the ScriptableObject ones first, then the MonoInstallers, as Zenject does.
            foreach (var installer in ScriptableObjectInstallers.Cast<IInstaller>().Concat(Installers.Cast<IInstaller>()))
            {
                if (installer == null || (installer as Object) == null || !installer.IsEnabled) continue;
                Container.Inject(installer);
                installer.InstallBindings();
            }

            // The MonoBehaviours of this context's scene, inactive ones included (not installers or contexts),
            // listed before any is injected.
            var targets = gameObject.scene.GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true))
                .Where(mb => mb != null && !(mb is MonoInstaller) && !(mb is SceneContext)
                             && DiContainer.HasInjectMembers(mb.GetType()))
                .ToList();
            foreach (var mb in targets)
                Container.Inject(mb);
            Container.ResolveNonLazy();

            foreach (var initializable in Resolve<IInitializable>())
                initializable.Initialize();

            tickables = Resolve<ITickable>();
            fixedTickables = Resolve<IFixedTickable>();
            lateTickables = Resolve<ILateTickable>();
            guiRenderables = Resolve<IGuiRenderable>();
        }

        /// <summary>This scene's own bindings of T, in execution order.</summary>
        List<T> Resolve<T>()
        {
            var all = Container.ResolveAllInternal(new InjectContext(Container, typeof(T)), true).Cast<T>();
            return Container.SortByExecutionOrder(all);
        }

        protected virtual void Update()
        {
            foreach (var t in tickables) t.Tick();
        }

        protected virtual void FixedUpdate()
        {
            foreach (var t in fixedTickables) t.FixedTick();
        }

        protected virtual void LateUpdate()
        {
            foreach (var t in lateTickables) t.LateTick();
        }

        protected virtual void OnGUI()
        {
            foreach (var t in guiRenderables) t.GuiRender();
        }
    }
}
