/*
 * Links spell sound types to clips. SpellAudioClipConnector stores one spell clip type and
 * resolves it through the Spells table of AudioClipRegistry. SpellClipAssets holds the clips as
 * inspector fields. On the first lookup it copies them into an array indexed by the enum's integer
 * value, so later lookups are a single array read.
 */
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Sounds
{
    class TowerClipTypeExtensions : EnumExtensions<TowerClipType> {}

    class SpellAudioClipConnector : AbstractAudioClipConnector
    {
        [SerializeField]
        SpellClipAssets.AudioClipType cliptype = SpellClipAssets.AudioClipType.FireballMove;

        /// <summary>
        /// The clip is looked up on every call, so a change to cliptype takes effect at the next
        /// call.
        /// </summary>
        public override AudioClip GetAudioClip()
        {
            var talbe = AudioClipRegistry.Instance.Spells;
            return talbe.GetClip(cliptype);
        }
    }

    [System.Serializable]
    public class SpellClipAssets
    {
        /// <summary>
        /// The values are consecutive integers used as array indices in GetClip, not combined as
        /// bits.
        /// </summary>
        [System.Flags]
        public enum AudioClipType : int
        {
              None = 0
			, FireballMove = 1
			, FireballTrigger = 2

			, LightningMove = 3
			, LightningTrigger = 4

			, HealMove = 5
			, HealTrigger = 6
			, HealLoop = 7

			, RageMove = 8
			, RageTrigger = 9
			, RageLoop = 10

			, FoodMove = 11
			, FoodTrigger = 12
        }

        class AudioClipTypeExtensions : EnumExtensions<AudioClipType> {}

        /// <summary>
        /// Filled on the first GetClip call; index 0, for None, stays null.
        /// </summary>
        private AudioClip[] clips;

        [HeaderAttribute("22. 파이어볼이 대상영역으로 날아갈 때")]
        [AssetName("IG_Spell_F_Shoot.wav")]
        public AudioClip fireball_shoot;
        [HeaderAttribute("23. 파이어볼이 대상영역에 도달해 펑! 터질 때")]
        [AssetName("IG_Spell_F_Bomb.wav")]
        public AudioClip fireball_bomb;

        [HeaderAttribute("24. 라이트닝볼이 대상영역으로 날아갈 때")]
        [AssetName("IG_Spell_L_Shoot.wav")]
        public AudioClip lightning_shoot;
        [HeaderAttribute("25. 라이트닝볼이 대상영역에 도달해 펑! 터질 때")]
        [AssetName("IG_Spell_L_Bomb.wav")]
        public AudioClip lightning_bomb;

        [HeaderAttribute("26. 힐 마법이 대상영역으로 날아갈 때")]
        [AssetName("IG_Spell_H_Shoot.wav")]
        public AudioClip heal_shoot;
        [HeaderAttribute("27. 힐 마법이 대상영역에 도달해 효과가 지속될 때")]
        [AssetName("IG_Spell_H_Bomb.wav")]
        public AudioClip heal_bomb;
        [AssetName("IG_Spell_H_Bomb_Loop.wav")]
        public AudioClip heal_bomb_loop;

        [HeaderAttribute("28. 격노 마법이 대상영역으로 날아갈 때")]
        [AssetName("IG_Spell_R_Shoot.wav")]
        public AudioClip rage_shoot;
        [HeaderAttribute("29. 격노 마법이 대상영역에 도달해 효과가 지속될 때")]
        [AssetName("IG_Spell_R_Bomb.wav")]
        public AudioClip rage_bomb;
        [AssetName("IG_Spell_R_Bomb_Loop.wav")]
        public AudioClip rage_bomb_loop;

        [HeaderAttribute("30. 기어부스트 마법을 시전할 때")]
        [AssetName("IG_Spell_G_Shoot.wav")]
        public AudioClip gear_shoot;
        [HeaderAttribute("30. 기어부스트 마법이 활성화중일 때(= 기어가 빠르게 돌아가는)")]
        [AssetName("IG_Spell_G_Bomb.wav")]
        public AudioClip gear_bomb;

        /// <summary>
        /// None returns null before the table is touched. The table is built once, when missing or
        /// empty, and sized by TotalCount; later edits to the clip fields are not picked up. For
        /// example, HealLoop is 7, so it reads clips[7], which holds heal_bomb_loop.
        /// </summary>
        public AudioClip GetClip(AudioClipType t)
        {
            if(t == AudioClipType.None) { return null; }

            if (clips == null || clips.Length == 0) {
                clips = new AudioClip[AudioClipTypeExtensions.TotalCount];

                clips[(int)AudioClipType.FireballMove] = this.fireball_shoot;
                clips[(int)AudioClipType.FireballTrigger] = this.fireball_bomb;

                clips[(int)AudioClipType.LightningMove] = this.lightning_shoot;
                clips[(int)AudioClipType.LightningTrigger] = this.lightning_bomb;

                clips[(int)AudioClipType.HealMove]    = this.heal_shoot;
                clips[(int)AudioClipType.HealLoop]    = this.heal_bomb_loop;
                clips[(int)AudioClipType.HealTrigger] = this.heal_bomb;

                clips[(int)AudioClipType.RageMove]    = this.rage_shoot;
                clips[(int)AudioClipType.RageLoop]    = this.rage_bomb_loop;
                clips[(int)AudioClipType.RageTrigger] = this.rage_bomb;

                // The Food types map to the gear boost clips.
                clips[(int)AudioClipType.FoodMove]    = this.gear_shoot;
                clips[(int)AudioClipType.FoodTrigger] = this.gear_bomb;
            }

            var clipIdx = (int)t;
            var output = clips[clipIdx];

            return output;
        }
    }
}
