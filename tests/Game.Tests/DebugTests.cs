using Assets.Game.UI;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The keyboard camera of the development scenes, ticked by its scene context. (DebugCardDeployer and
    /// LanguageSelector's keys run only in the editor: AbstractPlayer.DebugTick is [Conditional("UNITY_EDITOR")].)
    /// </summary>
    public class DebugTests : EngineTest
    {
        /// <summary>The scene binds the camera control's ITickable (a ZenjectBinding on the camera in the scene file).</summary>
        class CameraBindingInstaller : MonoInstaller
        {
            public KeyboardBasedCameraControl control;
            public override void InstallBindings() { Container.Bind<ITickable>().FromInstance(control); }
        }

        [Fact]
        public void HeldKeysTurnAndMoveTheCameraFasterWithShiftAndStopOnRelease()
        {
            var cam = new GameObject("Camera");
            cam.SetActive(false);
            var control = cam.AddComponent<KeyboardBasedCameraControl>();
            var binding = cam.AddComponent<CameraBindingInstaller>();
            binding.control = control;
            cam.AddComponent<SceneContext>().Installers.Add(binding);
            cam.SetActive(true);

            EngineHost.PressedKeys.Add(KeyCode.RightArrow);
            EngineHost.PressedKeys.Add(KeyCode.W);
            EngineHost.Run(60); // one second
            Assert.Equal(control.turnSpeed, cam.transform.rotation.eulerAngles.y, 1);
            var pos = cam.transform.position;
            Assert.True(pos.z > 0f && pos.x > 0f, pos.ToString()); // forward while turning right
            Assert.InRange(pos.magnitude, control.moveForwardSpeed * 0.95f, control.moveForwardSpeed * 1.01f);

            EngineHost.PressedKeys.Remove(KeyCode.W);
            EngineHost.PressedKeys.Add(KeyCode.LeftShift);
            EngineHost.Run(60);
            Assert.Equal((control.turnSpeed + control.maxTurnSpeed) % 360f, cam.transform.rotation.eulerAngles.y, 1);
            Assert.Equal(pos, cam.transform.position);

            EngineHost.PressedKeys.Clear();
            var rotation = cam.transform.rotation;
            EngineHost.Run(10);
            Assert.Equal(rotation, cam.transform.rotation);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
