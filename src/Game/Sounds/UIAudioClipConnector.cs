/*
 * Connector that returns one UI clip from the shared registry, selected by a serialized type that
 * defaults to button_2d.
 */
using UnityEngine;

namespace Assets.Game.Sounds
{
    class UIAudioClipConnector : AbstractAudioClipConnector
    {
        [SerializeField]
        UIClipAssets.AudioClipType cliptype = UIClipAssets.AudioClipType.button_2d;

        public override AudioClip GetAudioClip()
        {
            var clips = AudioClipRegistry.Instance.UI;
            return clips.GetClip(this.cliptype);
        }
    }
}
