/*
 * Scene singleton that broadcasts SystemEvent values to subscribers. Instance is set by whichever
 * of the Zenject Construct call or Awake comes first; the second call on the same object changes
 * nothing, and OnDestroy clears Instance. Adding a handler that is already subscribed does not add
 * it again. Dispatch drops events of type None and otherwise invokes the handlers synchronously,
 * in the order they were added.
 */
using Vexe.Runtime.Extensions;
using System;
using Vexe.Runtime.Types;
using Zenject;
using System.Linq;
using V = Vexe.Runtime.Types.Validate;
using UnityEngine;

namespace Assets.Game.Main
{
    public class SystemEventDispatcher : BaseBehaviour
    {
        public static SystemEventDispatcher Instance;

        private event SystemEventHandler _onSystemEvent;
        public event SystemEventHandler OnSystemEvent
        {
            add
            {
                // Contains compares delegates by target and method, so the same method on the same
                // object is subscribed once.
                if (_onSystemEvent == null || !_onSystemEvent.GetInvocationList().Contains(value))
                    _onSystemEvent += value;
            }
            remove
            {
                _onSystemEvent -= value;
            }
        }

        [Inject]
        public void Construct()
        {
            RegisterSingleton();
        }

        void Awake()
        {
            RegisterSingleton();
        }

        private void RegisterSingleton()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                // A second dispatcher leaves Instance pointing at the first one and only raises an
                // assertion.
                Debug.Assert(false, "singleton already registered");
            }
        }

        void OnDestroy()
        {
            Debug.Assert(Instance != null);
            Instance = null;
        }

        public void Dispatch(SystemEventType t)
        {
            this.Dispatch(new SystemEvent { evt = t });
        }

        public void Dispatch(SystemEvent evt)
        {
            // None is treated as no event, and no subscriber sees it.
            if (evt.evt == SystemEventType.None)
            {
                return;
            }

            if (_onSystemEvent != null)
            {
                _onSystemEvent(evt);
            }
        }

        public delegate void SystemEventHandler(SystemEvent evt);
    }
}
