using UnityEngine;

namespace Assets.Game.UI.Scenes
{
    /// <summary>
    /// Command obejct which defines how scene should be transited.
    /// 
    /// </summary>
    public class ReplaceCommand
    {
        /// <summary>
        /// Scenes loaded by the transition; SceneCount throws when this is null.
        /// </summary>
        public ReplaceSubCommand[] scenes;
        public float beforeTransit_duration;
        public float afterTransit_duration;

        public int SceneCount
        {
            get
            {
                return scenes.Length;
            }
        }

        /// <summary>
        /// Fade alphas before, during and after the scene swap.
        /// </summary>
        public float alpha_before;
        public float alpha_doing;
        public float alpha_after;
    }
}
