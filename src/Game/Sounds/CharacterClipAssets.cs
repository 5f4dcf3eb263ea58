/*
 * A serializable set of character-related clips, with each public field tagged with the asset it
 * comes from. GetLandClip and GetSmokeClip choose between a default and a heavy variant by
 * WeightType. GetMeleeHitList bundles the three melee hit clips into one cached array.
 */
using Assets.QuaneRio;
using Assets.Game.Core;
using System;
using UnityEngine;

namespace Assets.Game.Sounds
{
    [Serializable]
    public class CharacterClipAssets
    {
        [Flags]
        public enum AudioClipType
        {
            None = 0,
        }
        private class AudioClipTypeExtensions : EnumExtensions<AudioClipType>
        {
        }

        [Header("32. 커서로 집어서 선택한 아군 유닛을 바닥에 떨어뜨릴 때")]
        [AssetName("IG_Unit_Deploy.wav")]
        public AudioClip deploy;

        [Header("33. 선택한[일반] 아군 유닛이 바닥에 착지할 때")]
        [AssetName("IG_Unit_Land_Default.wav")]
        public AudioClip land_default;

        [Header("34. 선택한[무거운 메카닉] 아군 유닛이 바닥에 착지할 때")]
        [AssetName("IG_Unit_Land_Heavy.wav")]
        public AudioClip land_heavy;

        [Header("35. 타워에서 적군 웨이브가 출현하기 전 알림 : 적군")]
        [AssetName("IG_Unit_Foe_Notice_VolumeUp.wav")]
        public AudioClip notice_wave_notice;

        [Header("36. 타워에서 적군 웨이브가 출현할 때마다 : 적군")]
        [AssetName("IG_Unit_Foe_Deploy.wav")]
        public AudioClip notice_enemy_appear;

        [Header("99. 적군을 제거하여 전리품으로[나사] 를 얻을 때")]
        [AssetName("IG_Get_Screw.wav")]
        public AudioClip screw;

        [Header("100. 작은 유닛이 사망하며 연기가 날 때")]
        [AssetName("IG_Get_Smoke_Small.wav")]
        public AudioClip smoke_small;

        [Header("101. 큰 유닛이 사망하며 연기가 날 때")]
        [AssetName("IG_Get_Smoke_Large.wav")]
        public AudioClip smoke_large;

        [AssetName("Melee_Hit_001.wav")]
        public AudioClip melee_hit_1;
        [AssetName("Melee_Hit_002.wav")]
        public AudioClip melee_hit_2;
        [AssetName("Melee_Hit_003.wav")]
        public AudioClip melee_hit_3;

        private AudioClip[] _melee_hit_list;

        public CharacterClipAssets()
        {
        }

        /// <summary>
        /// Light maps to land_default and Heavy to land_heavy; any other weight trips the assertion
        /// and returns null.
        /// </summary>
        public AudioClip GetLandClip(WeightType t)
        {
            switch (t)
            {
                case WeightType.Light:
                    return this.land_default;
                case WeightType.Heavy:
                    return this.land_heavy;
            }

            Debug.Assert(false, "do not reach");
            return null;
        }

        /// <summary>
        /// Uses the same mapping as GetLandClip: Light gives smoke_small, Heavy gives smoke_large,
        /// and anything else asserts and returns null.
        /// </summary>
        public AudioClip GetSmokeClip(WeightType t)
        {
            switch (t)
            {
                case WeightType.Light:
                    return this.smoke_small;
                case WeightType.Heavy:
                    return this.smoke_large;
            }

            Debug.Assert(false, "do not reach");
            return null;
        }

        /// <summary>
        /// Built on the first call and cached, so later changes to the three melee_hit fields are
        /// not reflected. A null or empty cache is rebuilt.
        /// </summary>
        public AudioClip[] GetMeleeHitList()
        {
            if (_melee_hit_list == null || _melee_hit_list.Length == 0)
            {
                // The order is fixed: index 0 is melee_hit_1, 1 is melee_hit_2 and 2 is
                // melee_hit_3. Null fields remain as null entries.
                _melee_hit_list = new AudioClip[] { melee_hit_1, melee_hit_2, melee_hit_3 };
            }
            return _melee_hit_list;
        }
    }
}
