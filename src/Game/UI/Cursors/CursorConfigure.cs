/*
 * Applies a scene's cursor settings once the scene replacement has finished: pointer and crane
 * visibility, releasing the crane, the crane's idle distance and the source of its material.
 */
using System.Collections;
using Assets.Game.UI.Scenes;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Cursors
{
    class CursorConfigure : BaseBehaviour
    {
        public bool showPointer;
        public bool useLaunchableStage;

        public bool showCrane = true;
        public float idleDistance = 10;

        void Start()
        {
            StartCoroutine(BeginStart());
        }
        IEnumerator BeginStart()
        {
            yield return new WaitForSceneReplace();

            var pointing = PointingDevice.Instance;
            var crane = CraneDevice.Instance;

            pointing.Renderer.SetVisible(showPointer);

            crane.SetVisible(showCrane);
            crane.ReleaseCrane();

            var cp = crane.GetComponent<CranePositionController>();
            cp.IdleDistance = idleDistance;

            // The material update sets the guide's idle mode, so it must run before SetAsIdle for
            // the new mode to be shown.
            if (useLaunchableStage)
            {
                crane.Renderer.UpdateMaterialByLaunchableStage();
            }
            else
            {
                crane.Renderer.UpdateMaterialByDatabase();
            }
            
            crane.Guide.SetAsIdle();
        }
    }
}
