/*
 * Runs the loading screen as one view that forwards Begin, Finish and Progress to three parts: one
 * keeps the view at the game camera, one plays loading music and one fills sliders. Initialize may
 * first clone the front panel into side and back panels, then gathers canvases and builds the
 * parts. Begin and Finish switch the canvases and the game object around those calls. With a
 * single scene loaded the screen starts at progress 0; otherwise it is hidden but left active.
 */
namespace Assets.Game.UI.Loadings {
    using System.Collections.Generic;
    using Assets.QuaneRio;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using Zenject;

    class LoadingViewTypeExtensions : EnumExtensions<LoadingViewType> { }

    public class LoadingView : MonoBehaviour, ISceneLoadingView, IInitializable {
        [HideInInspector] public static LoadingView Instance;
        public const float BaseProgress = 0.1f;
        public const float ZeroProgress = 0.05f;
        Canvas[] canvasList;
        List<ISceneLoadingView> views;
        float _progress;

        /// <summary>
        /// The views are created in Initialize, so setting Progress before that throws on a null
        /// list.
        /// </summary>
        public float Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                foreach (var v in views) {
                    v.Progress = value;
                }
            }
        }
        public void Initialize()
        {
            Instance = this;

            // Duplication has to run before canvases are gathered, so the cloned panels are
            // included and switched along with the rest.
            var duplicator = this.gameObject.GetComponent<LoadingViewDuplicator>();
            if (duplicator != null) {
                duplicator.Duplicate();
            }

            canvasList = GetComponentsInChildren<Canvas>();
            views = new List<ISceneLoadingView> {
                new LoadingView_CameraPosition(transform, this),
                new LoadingView_Music(GetComponent<AudioSource>()),
                new LoadingView_Progress(GetComponentsInChildren<Slider>(includeInactive: true)),
            };

            if (SceneManager.sceneCount == 1) {
                Begin(0);
            }
            else {
                Finish(deactive: false);
            }
        }

        public void Begin(float startValue)
        {
            gameObject.SetActive(true);
            foreach (var cv in canvasList) {
                cv.enabled = true;
            }

            foreach (var v in views) {
                v.Begin(startValue);
            }
        }

        public void Finish(bool deactive)
        {
            foreach (var cv in canvasList) {
                cv.enabled = false;
            }

            foreach (var v in views) {
                v.Finish(deactive);
            }

            // Views finish before deactivation, so the camera-following coroutine is stopped by
            // its own Finish while its host is still active.
            if (deactive) {
                gameObject.SetActive(false);
            }
        }

    }


    class LoadingViewDuplicator : MonoBehaviour {
        public GameObject front;

        /// <summary>
        /// Clones front into left, right and back panels around this object's origin, forming a
        /// box. The copies first take front's world pose and scale, then are turned about the up
        /// axis.
        /// </summary>
        public void Duplicate()
        {
            var left = Object.Instantiate(front);
            var right = Object.Instantiate(front);
            var back = Object.Instantiate(front);

            var rect_children = new[] {
                left.transform as RectTransform,
                right.transform as RectTransform,
                back.transform as RectTransform,
            };
            foreach (var rect in rect_children) {
                rect.SetParent(this.transform);
            }


            var rect_front = front.transform as RectTransform;

            foreach (var rect in rect_children) {
                rect.position = rect_front.position;
                rect.rotation = rect_front.rotation;
                rect.localScale = rect_front.localScale;
            }

            // Front's local z is reused as the distance for every panel: with front at z 3, left
            // sits at (-3,0,0), right at (3,0,0) and back at (0,0,-3).
            var halfWidth = rect_front.localPosition.z;

            
            // Rotations are set in world space, so the panel turns are relative to world axes, not
            // to the parent.
            left.transform.rotation = Quaternion.AngleAxis(-90, Vector3.up);
            left.transform.localPosition = new Vector3(-halfWidth, 0, 0);

            right.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
            right.transform.localPosition = new Vector3(+halfWidth, 0, 0);

            back.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
            back.transform.localPosition = new Vector3(0, 0, -halfWidth);

            left.name = "Side_Left";
            right.name = "Side_Right";
            back.name = "Side_Back";
        }
    }

    class LoadingView_CameraPosition : ISceneLoadingView {
        readonly Transform tr;
        readonly MonoBehaviour script;
        Coroutine refreshCoroutine = null;

        float _progress;
        public LoadingView_CameraPosition(Transform tr, MonoBehaviour script)
        {
            this.tr = tr;
            this.script = script;
        }

        public void Begin(float startValue)
        {
            // The coroutine runs on the host MonoBehaviour and moves the view to the game camera
            // every frame until Finish stops it.
            refreshCoroutine = script.StartCoroutine(BeginRefreshCameraPosition());
            RefreshPosition();
        }

        public void Finish(bool deactive)
        {
            // Finish works without a prior Begin, and a final move leaves the view at the camera's
            // current position.
            if (refreshCoroutine != null) {
                script.StopCoroutine(refreshCoroutine);
                refreshCoroutine = null;
            }
            RefreshPosition();
        }

        public float Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        System.Collections.IEnumerator BeginRefreshCameraPosition()
        {
            while (true) {
                RefreshPosition();
                yield return null;
            }
        }

        private void RefreshPosition()
        {
            var camTr = Cameras.GameCamera.MainTransform;
            var camPos = camTr.position;
            tr.position = camPos;
        }

    }

    class LoadingView_Music : ISceneLoadingView {
        readonly AudioSource loadingAudio;
        float _progress;

        public LoadingView_Music(AudioSource loadingAudio)
        {
            this.loadingAudio = loadingAudio;
        }

        public float Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        public void Begin(float startValue)
        {
            // A missing AudioSource makes both Begin and Finish do nothing.
            if (loadingAudio == null) {
                return;
            }

            // Starting only when not already playing avoids restarting music that is still
            // running.
            if (!loadingAudio.isPlaying) {
                loadingAudio.Play();
            }
        }

        public void Finish(bool deactive)
        {
            if (loadingAudio == null) {
                return;
            }


            if (loadingAudio.isPlaying) {
                loadingAudio.Stop();
            }
        }

    }

    class LoadingView_Progress : ISceneLoadingView {
        readonly Slider[] sliders;
        float _progress;
        public LoadingView_Progress(Slider[] sliders)
        {
            this.sliders = sliders;
        }

        public float Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                // Every slider, inactive ones included, gets the same value.
                foreach (var s in sliders) {
                    s.value = value;
                }
            }
        }

        public void Begin(float startValue)
        {
            Progress = startValue;
        }

        public void Finish(bool deactive)
        {
            // Finish always fills the sliders to 1, whatever progress was last set.
            Progress = 1;
        }
    }
}
