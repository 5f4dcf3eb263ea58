/*
 * A channel set that instantiates its AudioChannel children from prefabs exactly once, whichever
 * of injection or Awake runs first.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Sounds.Channels
{
    public class MeleeHitChannel : BaseChannel
    {
        private bool initialized = false;
        public MeleeHitChannel()
        {
        }

        [Inject]
        public void Construct()
        {
            this.Initialize();
        }

        private void Awake()
        {
             this.Initialize();
        }

        private void Initialize()
        {
            // The flag stops the second entry point from spawning a duplicate set of children.
            if (this.initialized)
            {
                return;
            }
            this.initialized = true;

            this.SpawnChannels();
        }
    }
}
