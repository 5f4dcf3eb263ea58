using System;
using UnityEngine;

namespace Assets.Game.Sounds
{
    [Flags]
    public enum TowerClipType
    {
        /// <summary>
        /// Values are explicit, so inserting a member does not shift the existing numbers.
        /// </summary>
        None,
        Player_Shoot = 1,
        Player_Bomb = 2,
        Player_Dead = 3,
        Opponent_Shoot = 4,
        Opponent_Bomb = 5,
        Opponent_Dead = 6,//벽파괴
        Opponent_Dead2 = 7,//옛날 사운드 리소스, 혹시 모르니 아래껄로 복구할수 있게 빼두자.;
    }

    public struct TowerClips
    {
        public AudioClip shoot;
        public AudioClip bomb;
        public AudioClip dead;
    }
}
