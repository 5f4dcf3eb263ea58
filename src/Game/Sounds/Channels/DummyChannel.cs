/*
 * A no-op IBaseChannel: playing returns the shared dummy effect, and mute, pause and resume do
 * nothing. Its static Instance can fill a channel slot that has nothing to play.
 */
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Sounds.Channels
{
    public class DummyChannel : IBaseChannel
    {
        public static readonly DummyChannel Instance = new DummyChannel();

        public DummyChannel()
        {
        }

        #region IBaseChannel Members
        public bool Mute { set { } }
        public void Pause() { }
        public ISpawnableSoundEffect PlayAt(Vector3 pos)
        {
            return DummySpawnableSoundEffect.Instance;
        }
        public void UnPause() { }
        #endregion
    }
}
