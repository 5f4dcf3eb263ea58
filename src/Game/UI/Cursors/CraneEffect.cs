/*
 * Plays the crane's feedback at the crane's position: a UI sound and a pooled particle effect,
 * each chosen by Mode as either click or select. While the component is enabled, a coroutine waits
 * until DeviceSubmitButton.Instance exists. After that, on every frame the submit button is down
 * in Click mode, it raycasts against UI and then through the shared camera raycast, and switches
 * Mode to Select when either finds something. OnPlaySound and OnPlayParticle are entry points
 * called from outside, and both do nothing while the crane's skinned mesh renderer is disabled.
 * One instance is held in Instance from Awake to OnDestroy.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.UI.Devices;
using Assets.QuaneRio.Utils;
using Assets.Game.Effects;
using Assets.Game.Sounds;
using Assets.Game.UI.Cameras;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Cursors
{
    [DefineCategory("clip", Pattern = "^clip_")]
    [DefineCategory("clip type", Pattern = "^clipType_")]
    class CraneEffect : BaseBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; Awake asserts it was empty, so only one live
        /// instance is expected at a time.
        /// </summary>
        public static CraneEffect Instance = null;
        /// <summary>
        /// Click has the value 0 and Select the value 1; the code only compares Mode to them for
        /// equality.
        /// </summary>
        [System.Flags]
        public enum ModeType
        {
            Click,
            Select,
        }
        [SerializeField]
        ModeType _mode;
        public ModeType Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
            }
        }

        [SerializeField]
        GlobalUIClipAssets.AudioClipType clipType_select = GlobalUIClipAssets.AudioClipType.button_click_1;
        [SerializeField]
        GlobalUIClipAssets.AudioClipType clipType_click = GlobalUIClipAssets.AudioClipType.button_click_2;
        /// <summary>
        /// Resolved through uiClips on every read, so a change to clipType_select takes effect on
        /// the next sound.
        /// </summary>
        [SerializeField]
        AudioClip clip_select
        {
            get { return uiClips.GetClip(clipType_select); }
        }
        [SerializeField]
        AudioClip clip_click
        {
            get { return uiClips.GetClip(clipType_click); }
        }


        public GameObject successEffectPrefab;
        public GameObject failEffectPrefab;

        EffectPool selectPool;
        EffectPool clickPool;
        
        Renderer craneRenderer;

        [SerializeField]
        GlobalUIClipAssets uiClips;
        [SerializeField]
        CraneEffectPoolGroup poolgroup;
        

        UIRaycast uiRaycast;
        IPointingRaycast camRaycast;

        /// <summary>
        /// Both setters act on the shared Instance, not necessarily on this object. The coroutine
        /// can only move Mode from Click to Select, so SetAsUnuseful is the way back to Click.
        /// </summary>
        public void SetAsUseful()
        {
            Instance.Mode = ModeType.Select;
        }
        public void SetAsUnuseful()
        {
            Instance.Mode = ModeType.Click;
        }


        void Awake()
        {            
            craneRenderer = gameObject.MustGetComponentInChildren<SkinnedMeshRenderer>(true);
            Debug.Assert(uiClips != null);
            Debug.Assert(poolgroup != null);
            Debug.Assert(Instance == null);
            Instance = this;
        }
        void Start()
        {
            // Pools are looked up by the prefab's name, so poolgroup needs a pool registered under
            // that exact name for each prefab.
            selectPool = poolgroup.GetPool(successEffectPrefab.name);
            clickPool = poolgroup.GetPool(failEffectPrefab.name);

            uiRaycast = new UIRaycast();
            camRaycast = SharedPointingRaycast.Instance;
            Debug.Assert(camRaycast != null, "cannot find shared camera raycast");
        }
        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }       

        Coroutine tickCoroutine;

        void OnEnable()
        {
            // Started again on every enable. OnDisable stops it, so the waiting loop at its start
            // runs again after each re-enable.
            tickCoroutine = StartCoroutine(BeginRefreshCraneAnimEventReceiver());
        }

        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }

        bool CheckTickCoroutineCondition()
        {
            if (DeviceSubmitButton.Instance == null)
            {
                return false;
            }
            return true;
        }

        IEnumerator BeginRefreshCraneAnimEventReceiver()
        {
            // Waits frame by frame until the submit button singleton exists and Start has created
            // uiRaycast.
            while (!CheckTickCoroutineCondition() || uiRaycast == null)
            {
                yield return null;
            }

            // The button is captured once, so this loop never sees a later replacement of
            // DeviceSubmitButton.Instance.
            var button = DeviceSubmitButton.Instance;
            while (true)
            {
                if (button.IsDown())
                {
                    if (Mode == ModeType.Click)
                    {
                        uiRaycast.RefreshLookData();
                        var hit = uiRaycast.Raycast();
                        // The body runs at most once, so any single UI hit is enough to switch to
                        // Select.
                        for (int i = 0; i < hit.Count; i++)
                        {
                            Mode = ModeType.Select;
                            break;
                        }
                    }

                    // The camera raycast runs only when the UI raycast found nothing, because only
                    // then is Mode still Click.
                    if (Mode == ModeType.Click)
                    {
                        RaycastHit dummy;
                        var result = camRaycast.FindUI(out dummy);
                        if (result != null)
                        {
                            Mode = ModeType.Select;
                        }
                    }
                }

                yield return null;
            }
        }

        


        public void PlaySound()
        {
            if (!CanPlayEffect())
            {
                return;
            }

            // Select mode uses the select clip and every other value uses the click clip; a null
            // clip plays nothing.
            AudioClip clip = null;
            if (Mode == ModeType.Select)
            {
                clip = clip_select;
            }
            else
            {
                clip = clip_click;
            }

            Vector3 pos = this.transform.position;
            if (clip != null)
            {
                SFXServiceLocator.GetService().PlayUI_Realtime(clip, pos);
            }
        }



        public void OnPlaySound()
        {
            PlaySound();
        }
        public void OnPlayParticle()
        {
            if (!CanPlayEffect())
            {
                return;
            }

            EffectPool pool = null;
            if (Mode == ModeType.Select)
            {
                pool = selectPool;
            }
            else
            {
                pool = clickPool;
            }
            var pos = this.transform.position;
            BaseEffect e = pool.Spawn(pos);

            // The spawned effect copies the crane model's local rotation so it is oriented like
            // the crane. CraneDevice.Instance must exist at this point.
            var cp = CraneDevice.Instance.ModelTransform;
            e.transform.localRotation = cp.localRotation;
        }

        /// <summary>
        /// A disabled crane renderer means the crane is not shown, so no sound or particle is
        /// produced.
        /// </summary>
        bool CanPlayEffect()
        {
            if (craneRenderer.enabled == false)
            {
                return false;
            }
            return true;
        }
    }
}
