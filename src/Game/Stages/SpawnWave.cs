/*
 * Serializable wave descriptions. Each holds a delay and a list of SpawnGroup members. SpawnWave
 * adds a repeat flag, and BossWave adds an hpCond value that defaults to 0.5.
 */
using System;
using System.Collections.Generic;

namespace Assets.Game.Stages {
    [Serializable]
    public class SpawnWave {
        public bool repeat = false;
        public int delay   = 10000;

        public List<SpawnGroup> members = new List<SpawnGroup>();
    }

    [Serializable]
    public class BossWave {
        public int delay     = 100000;
        public float hpCond  = 0.5f;
        public List<SpawnGroup> members = new List<SpawnGroup>();
    }
}
