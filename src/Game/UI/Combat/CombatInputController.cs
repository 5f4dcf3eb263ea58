/*
 * Drives combat input every frame. Each controller pairs one strategy component on its own object
 * with the input devices under it. It picks which device the player is using and turns that
 * device's down, hold and up edges into OnClick, OnDragStart, OnDragMove and OnDragFinish calls on
 * the strategy, while tracking a Wait/Drag state. Construct must run through injection before
 * ticking starts: it sets the strategy, sorts the devices, and registers the controller in a
 * static list and in one of four static slots chosen by strategy type. The static methods walk
 * that list to enable, disable or cancel every live controller at once, and InputStateStack reads
 * the four slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using System;
using Zenject;
using Assets.Game.Sounds;
namespace Assets.Game.UI.Combat
{
    public class CombatInputController : BaseBehaviour
    {
        /// <summary>
        /// Wait means no piece is held. Drag is entered only when the strategy's OnDragStart
        /// accepts, and is left on release, on a refused OnDragMove, or on a cancel.
        /// </summary>
        public enum DragState
        {
            Wait,
            Drag
        }
        AbstractCombatInputStrategy strategy;

        ICombatInputDevice[] inputDevices;
        ICombatInputDevice selectedDevice;

        [SerializeField]
        AudioClip clip_deployFail;
        [SerializeField]
        AudioClip clip_pick;

        Coroutine tickCoroutine;

        DragState state = DragState.Wait;

        /// <summary>
        /// Holds every controller whose Construct has run, until its OnDestroy. It is shared by all
        /// instances so the static helpers can reach them.
        /// </summary>
        static readonly List<CombatInputController> controllers = new List<CombatInputController>();

        public static void SetEnableAllControllers(bool b)
        {
            // Drags are cancelled before disabling, so no strategy is left holding a piece while
            // it can no longer receive the release.
            if (!b)
            {
                CancelAllDrag();
            }

            for (int i = 0; i < controllers.Count; i++)
            {
                var controller = controllers[i];

                // Unity's overloaded bool check skips entries whose object is already destroyed
                // but not yet removed from the list.
                if (!controller)
                {
                    continue;
                }
                controller.SetEnableStrategy(b);
            }
        }
        public static void CancelAllDrag()
        {
            for (int i = 0; i < CombatInputController.controllers.Count; i++)
            {
                var controller = controllers[i];

                if (!controller)
                {
                    continue;
                }
                controller.CancelDrag();
            }
        }

        public void CancelDrag()
        {
            strategy.Cancel();
            // Clearing the device makes the next Tick search all devices again instead of waiting
            // for the old device's release.
            this.selectedDevice = null;
            this.state = DragState.Wait;
        }

        /// <summary>
        /// Set by Construct according to the concrete strategy type. If two controllers carry the
        /// same type, the one constructed last holds the slot; a slot stays null when no controller
        /// has that type.
        /// </summary>
        public static CombatInputController DeploySpell { get; private set; }
        public static CombatInputController DeployTroop { get; private set; }
        public static CombatInputController PickTroop { get; private set; }
        public static CombatInputController UpgradeGear { get; private set; }

        public void SetEnableStrategy(bool b)
        {
            this.strategy.StrategyEnabled = b;
        }

        public bool StrategyEnabled
        {
            get { return this.strategy.StrategyEnabled; }
        }

        /// <summary>
        /// Find selected Device with priority
        /// if there's no press, the null device is returned
        /// </summary>
        ICombatInputDevice FindSelectedDevice()
        {
            // Construct sorts devices by ascending Priority, so the first pressed device wins. If
            // the trigger device (-1) and the submit device (0) are both pressed in the same
            // frame, the trigger is chosen.
            for (int i = 0; i < inputDevices.Length;++i )
            {
                ICombatInputDevice dev = inputDevices[i];

                if (!dev.Available)
                {
                    continue;
                }

                if (dev.IsDown())
                {
                    return dev;
                }
            }
            // The null device is Available but never down, held or up, so Tick does nothing with
            // it and drops it on the next frame.
            return CombatInputDevice_Null.Instance;

        }

        [Inject]
        public void Construct(UIClipAssets uiClips)
        {
            // The assert guards against registering the same controller twice if Construct runs
            // again.
            Debug.Assert(!controllers.Contains(this));
            controllers.Add(this);
            this.strategy = this.GetComponent<AbstractCombatInputStrategy>();


            this.inputDevices = this.GetComponentsInChildren<ICombatInputDevice>();
            // Array.Sort with the non-generic comparer orders devices lowest Priority first, which
            // FindSelectedDevice depends on.
            Array.Sort(this.inputDevices, PriorityComparer.Instance);

            var spell = this.strategy as CombatInputStrategy_DeploySpell;
            if (spell != null)
            {
                DeploySpell = this;
            }


            var troop = this.strategy as CombatInputStrategy_DeployTroop;
            if (troop != null)
            {
                DeployTroop = this;
            }

            var pick = this.strategy as CombatInputStrategy_PickTroop;
            if (pick != null)
            {
                PickTroop = this;
            }

            var gear = this.strategy as CombatInputStrategy_UpgradeGear;
            if (gear != null)
            {
                UpgradeGear = this;
            }

            // The injected clips replace whatever was serialized in the inspector.
            this.clip_deployFail = uiClips.get_button_3d_deployFailure();
            this.clip_pick = uiClips.button_3d_grab;
        }

        void OnDestroy()
        {
            bool flag = true;
            // Once removed, this controller no longer receives the static enable and cancel calls.
            Debug.Assert(controllers.Contains(this) == flag);
            controllers.Remove(this);
        }

        void OnEnable()
        {
            // The coroutine handle is kept so OnDisable can stop it; re-enabling starts a new
            // coroutine.
            this.tickCoroutine = StartCoroutine(BeginTick());
        }
        void OnDisable()
        {
            StopCoroutine(this.tickCoroutine);
        }
        /// <summary>
        /// OnEnable can run before injection, so ticking waits until Construct has set the
        /// strategy.
        /// </summary>
        IEnumerator BeginTick()
        {
            while (!this.CheckTickCoroutineCondition())
            {
                yield return null;
            }

            while (true)
            {
                Tick();
                yield return null;
            }
        }

        bool CheckTickCoroutineCondition()
        {
            if (this.strategy == null)
            {
                return false;
            }
            return true;
        }

        public DragState State { get { return this.state; } }

        /// <summary>
        /// Once a device is selected, it stays selected until its release is seen or a cancel runs,
        /// so a second device pressed mid-drag cannot take over.
        /// </summary>
        void Tick()
        {
            if (!this.strategy.enabled)
            {
                return;
            }

            var model = Entities.WorldModel.Instance;
            if (model == null)
            {
                return;
            }

            // Outside the Running phase, the strategy's pick is cancelled every frame, but the
            // controller's own state and device are left as they are.
            if (model.CombatPhase != Core.CombatPhase.Running)
            {
                this.strategy.Cancel();
                return;
            }

            // The null device is cleared so a real device can be found this frame.
            if (this.selectedDevice == CombatInputDevice_Null.Instance)
            {
                this.selectedDevice = null;
            }

            if (selectedDevice == null)
            {
                selectedDevice = FindSelectedDevice();
            }

            var pointing = Cursors.PointingDevice.Instance;
            Cursors.CraneDevice crane = Cursors.CraneDevice.Instance;
            // OnClick runs first on the press frame. Returning true consumes the press; otherwise
            // the same press also tries to start a drag below.
            if (selectedDevice.IsDown() && this.state == DragState.Wait)
            {
                this.dLog("CombatInputController : button click");
                bool doNext = this.strategy.OnClick(pointing,crane);
                if (doNext == true)
                {
                    return;
                }
            }

            if (selectedDevice.IsDown())
            {
                this.dLog("CombatInputController : button down");
                if (state == DragState.Wait)
                {
                    bool doNext = this.strategy.OnDragStart(pointing, crane);
                    if (doNext)
                    {
                        this.state = DragState.Drag;
                        var crPos = crane.transform.position;
                        Sounds.SFXServiceLocator.GetService().PlayUI(this.clip_pick, crPos);
                    }
                }
            }
            else if (selectedDevice.IsHold())
            {
                // Holding without an active drag, or when OnDragMove returns false, falls through
                // to Wait.
                if (state == DragState.Drag)
                {
                    bool doNext = this.strategy.OnDragMove(pointing, crane);
                    if (doNext)
                    {
                        return;
                    }
                }
                this.state = DragState.Wait;
            }
            else if (selectedDevice.IsUp())
            {
                this.dLog("CombatInputController : button up");
                if (state == DragState.Drag)
                {
                    bool isValid = this.strategy.OnDragFinish(pointing, crane);
                    this.state = DragState.Wait;


                    // A false result means the drop was refused, so the failure sound plays at the
                    // crane's position.
                    if (!isValid)
                    {
                        var crPos = crane.transform.position;
                        Sounds.SFXServiceLocator.GetService().PlayUI(this.clip_deployFail, crPos);
                    }
                }
                this.state = DragState.Wait;
                // Releasing clears the device, so the next press may come from any device.
                selectedDevice = null;
            }
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // Focus changes are ignored in the editor.
            if (Application.isEditor)
            {
                return;
            }

            if (!hasFocus)
            {
                // focus lost
                // cancel deploy progress
                this.CancelDrag();
                return;
            }
        }
    }

    /// <summary>
    /// Orders ICombatInputDevice objects by ascending Priority for Array.Sort. Both arguments are
    /// cast with as, so only device objects are expected.
    /// </summary>
    public class PriorityComparer : IComparer
    {
        public static readonly PriorityComparer Instance = new PriorityComparer();
        public int Compare(object x, object y)
        {
            var aDev = x as ICombatInputDevice;
            var bDev = y as ICombatInputDevice;

            return aDev.Priority.CompareTo(bDev.Priority);
        }
    }

    /// <summary>
    /// Returned when no device is pressed. It is always available, sorts last (int.MaxValue) and
    /// never reports any button edge, so every branch of Tick skips it.
    /// </summary>
    class CombatInputDevice_Null : ICombatInputDevice
    {
        public static readonly CombatInputDevice_Null Instance = new CombatInputDevice_Null();

        public bool Available { get { return true; } }
        public int Priority
        {
            get { return int.MaxValue; }
        }
        public bool IsDown()
        {
            return false;
        }
        public bool IsHold()
        {
            return false;
        }
        public bool IsUp()
        {
            return false;
        }
    }
}
