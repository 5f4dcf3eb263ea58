using UnityEngine;

namespace Assets.Game.Sounds
{
    /// <summary>
    /// Lets a component name the clip it plays (a spell clip, a UI clip) without knowing where the
    /// clip table lives.
    /// </summary>
    public abstract class AbstractAudioClipConnector : MonoBehaviour
    {
        public abstract AudioClip GetAudioClip();
    }
}
