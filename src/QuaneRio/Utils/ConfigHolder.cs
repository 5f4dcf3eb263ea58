/*
 * Base for components that register a singleton and apply a serialized config once. Whichever
 * reaches it first runs the setup: Zenject injection, the IInitializable call, Awake or Start.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// Empty marker that restricts which types ConfigHolder accepts.
    /// </summary>
    public interface IConfig
    {

    }

    public abstract class ConfigHolder<TConfig> : BaseBehaviour, IInitializable where TConfig : class, IConfig
    {
        [SerializeField]
        TConfig _config;
        bool initialized;

        public TConfig Config
        {
            get
            {
                return _config;
            }
        }

        [Inject]
        public void Construct()
        {
            Initialize();
        }
        void Awake()
        {
            Initialize();
        }

        void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            if (initialized) return;
            initialized = true;

            // The singleton is registered before ApplyConfig runs, so config code can already
            // reach it.
            RegisterSingleton();
            ApplyConfig(Config);
        }

        protected abstract void RegisterSingleton();
        protected abstract void UnregisterSingleton();

        protected abstract void ApplyConfig(TConfig config);
    }
}
