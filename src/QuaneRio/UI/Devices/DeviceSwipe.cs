/*
 * Turns swipes reported by OVRTouchpad into OnSwipe events. Awake runs Initialize, which registers
 * the single Instance, creates the touchpad and subscribes to its TouchHandler. OnDestroy clears
 * Instance and unsubscribes. Each direction is raised only when OnSwipe has subscribers, so a
 * swipe with no listeners is dropped.
 */
using System;
using InControl;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.QuaneRio.UI.Devices
{
class DeviceSwipe : BaseBehaviour, IInitializable
{
    public static DeviceSwipe Instance { get; private set; }

    public enum Event
    {
        None,
        Up,
        Down,
        Right,
        Left,
    }

    void Awake()
    {
        Initialize();
    }

    void OnDestroy()
    {
        Debug.Assert(Instance == this);
        Instance = null;
        OVRTouchpad.TouchHandler -= OVRTouchpad_TouchHandler;
    }

    public event SwipeHandler OnSwipe;
    public delegate void SwipeHandler(Event e);

    /// <summary>
    /// Expects TouchArgs, because any other EventArgs type would throw on the cast. Touch types
    /// other than the four directions are ignored.
    /// </summary>
    void OVRTouchpad_TouchHandler(object sender, System.EventArgs e)
    {
        var te = (OVRTouchpad.TouchArgs)e;
        switch (te.TouchType)
        {
            case OVRTouchpad.TouchEvent.Down:
                RaiseEventDown();
                break;
            case OVRTouchpad.TouchEvent.Up:
                RaiseEventUp();
                break;
            case OVRTouchpad.TouchEvent.Right:
                RaiseEventRight();
                break;
            case OVRTouchpad.TouchEvent.Left:
                RaiseEventLeft();
                break;
            default:
                break;
        }
    }

    [Show]
    void RaiseEventLeft()
    {
        dLog("swipe event left");
        if (OnSwipe != null)
        {
            OnSwipe(Event.Left);
        }
    }

    [Show]
    void RaiseEventRight()
    {
        dLog("swipe event right");
        if (OnSwipe != null)
        {
            OnSwipe(Event.Right);
        }
    }

    [Show]
    void RaiseEventUp()
    {
        dLog("swipe event up");
        if (OnSwipe != null)
        {
            OnSwipe(Event.Up);
        }
    }

    [Show]
    void RaiseEventDown()
    {
        dLog("swipe event down");
        if (OnSwipe != null)
        {
            OnSwipe(Event.Down);
        }
    }

    public void Initialize()
    {
        Debug.Assert(Instance == null);
        Instance = this;

        OVRTouchpad.Create();
        OVRTouchpad.TouchHandler += OVRTouchpad_TouchHandler;
    }
}
}
