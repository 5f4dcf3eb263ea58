using Vexe.Runtime.Types;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Game.UI.Scenes
{
    /// <summary>
    /// None in production. Load scene by keyboard input.
    /// </summary>
    class SceneLoader : BaseBehaviour
    {
        [SelectScene]
        public string nextScene = "Shared_DontDestroy"; //NOTE : without this scene. all dontDestroyResources will be destroyed.

        // Update is called once per frame
        public void Update()
        {
            // Debug-only switch: the Fire1 button starts loading nextScene.
            if (Input.GetButtonDown("Fire1"))
            {
                Transit(); //To new scene
            }
        }

        private void Transit()
        {
            StartCoroutine(BeginTransit());
        }

        private IEnumerator BeginTransit()
        {
            //NOTE - async operation
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
            //has to set backgroundLoadingPriority for asynchronous
            AsyncOperation asyncload = SceneManager.LoadSceneAsync(nextScene);

            // Activation is held back so loading can reach its ready point before the scene
            // switches.
            asyncload.allowSceneActivation = false;

            while (asyncload.isDone == false)
            {
                // If it done means, end sceneload.
                if (asyncload.progress >= 0.9f)
                {
                    break;
                }

                yield return null;
            }

            asyncload.allowSceneActivation = true;
        }
    }
}
