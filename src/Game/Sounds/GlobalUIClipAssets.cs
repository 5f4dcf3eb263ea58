/*
 * A serializable set of global UI button clips looked up by an enum. On first use, GetClip builds
 * an array indexed by each enum value and fills it from the matching field. It then returns the
 * entry for the requested value.
 */
using Assets.QuaneRio;
using System;
using UnityEngine;

namespace Assets.Game.Sounds
{
    [Serializable]
    internal class GlobalUIClipAssets
    {
        [Flags]
        public enum AudioClipType
        {
            None,
            button_click_1,
            button_click_2,
            button_click_3,
            button_2d,
        }
        private class AudioClipTypeExtensions : EnumExtensions<AudioClipType>
        {
        }

        private AudioClip[] clips;

        [Header("4. 집게를 딸깍일 때(커서 클릭음)")]
        [AssetName("UI_Btn_Click_001.wav")]
        public AudioClip button_click_1;

        [AssetName("UI_Btn_Click_002.wav")]
        public AudioClip button_click_2;

        [AssetName("UI_Btn_Click_003.wav")]
        public AudioClip button_click_3;

        [AssetName("UI_Btn_2D_001.wav")]
        public AudioClip button_2d;

        public GlobalUIClipAssets()
        {
        }

        public AudioClip GetClip(AudioClipType t)
        {
            // None returns null before the table is built.
            if (t == AudioClipType.None)
            {
                return null;
            }

            // The table is a one-time snapshot of the fields, so reassigning a field after the
            // first lookup does not change the results.
            if (this.clips == null)
            {
                this.clips = new AudioClip[EnumExtensions<AudioClipType>.TotalCount];
                this.clips[(int)AudioClipType.button_click_1] = this.button_click_1;
                this.clips[(int)AudioClipType.button_click_2] = this.button_click_2;
                this.clips[(int)AudioClipType.button_click_3] = this.button_click_3;
                this.clips[(int)AudioClipType.button_2d] = this.button_2d;
            }

            // The cast value is the slot: button_click_2 reads index 2, which was filled from the
            // button_click_2 field. A missing clip trips the assertion and still returns null.
            var I = (int)t;
            var clip = this.clips[I];
            Debug.Assert(clip != null);
            return clip;
        }
    }
}
