/*
 * Holds the sound clips for towers and troops and turns a type enum into the clip to play. Each
 * per-category class fills a private array on its first lookup. The array is sized by the count of
 * its enum and indexed by the enum's integer value, so slots without a clip stay null and later
 * lookups reuse the cached array. TowerClipAssets also builds a TowerClips bundle for each side,
 * choosing the opponent's destruction sound from the current stage's background. TroopClipAssets
 * combines the attack, death, move and projectile-hit sets so that one troop type yields all four
 * clips at once.
 */
using System;
using UnityEngine;
using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.Stages;

namespace Assets.Game.Sounds
{
    /// <summary>
    /// Tower clips for both sides. The opponent has two destruction clips, and the stage background
    /// decides which one ForOpponent uses.
    /// </summary>
    [System.Serializable]
    public class TowerClipAssets
    {
        [Header("37. 타워가 공격할 때 : 아군(대포를 쏨)")]
        [AssetName("IG_Tower_B_Shoot.wav")]
        public AudioClip playerTower_shoot;

        [Header("38. 타워가 공격을 성공할 때 : 아군(대포알에 피격체가 맞음)")]
        [AssetName("IG_Tower_B_Bomb.wav")]
        public AudioClip playerTower_bomb;

        [Header("39. 타워가 공격할 때 : 적군(스타워즈 레이저빔 대포를 쏨)")]
        [AssetName("IG_Tower_L_Shoot.wav")]
        public AudioClip opponentTower_shoot;

        [Header("40. 타워가 공격을 성공할 때 : 적군(대포 레이저에 피격체가 맞음)")]
        [AssetName("IG_Tower_L_Bomb.wav")]
        public AudioClip opponentTower_bomb;

        [Header("41. 타워가 터질 때 : 아군")]
        [AssetName("IG_Tower_B_Dead.wav")]
        public AudioClip playerTower_dead;

        [Header("42. 타워가 터질 때 : 적군")]
        [AssetName("IG_Tower_L_Dead.wav")]
        public AudioClip opponentTower_dead;

        /// <summary>
        /// Second opponent destruction clip. get_opponent_Tower_dead_sfx picks it for the Castle
        /// background, and GetClip exposes it as Opponent_Dead2.
        /// </summary>
        [AssetName("IG_Tower_L_Dead_02.wav")]
        public AudioClip opponentTower_dead_2;

        /// <summary>
        /// Maps the stage background to the opponent destruction clip. Basic gives
        /// opponentTower_dead and Castle gives opponentTower_dead_2. Any other background falls out
        /// of the switch as null, so the caller of ForOpponent can receive a bundle with no dead
        /// clip.
        /// </summary>
        private AudioClip get_opponent_Tower_dead_sfx(BackgroundType background)
        {
            switch (background)
            {
                case BackgroundType.Basic: return opponentTower_dead;
                case BackgroundType.Castle: return opponentTower_dead_2;
            }
            return null;
        }

        /// <summary>
        /// Bundles the three player tower clips. It reads no stage state, so unlike ForOpponent it
        /// does not depend on LaunchableStageRegistry.Current.
        /// </summary>
        public TowerClips ForPlayer()
        {
            TowerClips clips = new TowerClips
            {
                bomb = this.playerTower_bomb,
                dead = this.playerTower_dead,
                shoot = this.playerTower_shoot,
            };
            return clips;
        }

        public TowerClips ForOpponent()
        {
            // The background is read at call time from the current stage, so
            // LaunchableStageRegistry.Current must be set first. A bundle built for one stage
            // keeps its dead clip if the stage changes later.
            var background = LaunchableStageRegistry.Current.Config.background;

            TowerClips clips = new TowerClips
            {
                bomb = this.opponentTower_bomb,
                dead = this.get_opponent_Tower_dead_sfx(background),
                shoot = this.opponentTower_shoot,
            };
            return clips;
        }

        /// <summary>
        /// Lookup table for GetClip. It is built on first use and then reused, so changes to the
        /// public clip fields after that are not seen through GetClip.
        /// </summary>
        AudioClip[] clips;

        /// <summary>
        /// Returns the clip for a tower sound type by indexing the cached table with the enum's
        /// integer value. The Opponent_Dead slot holds opponentTower_dead whatever the background.
        /// The background-specific clip is reached through ForOpponent or through Opponent_Dead2.
        /// </summary>
        public AudioClip GetClip(TowerClipType t)
        {
            // None returns before the table is touched, so it never builds the table and never
            // needs a slot of its own.
            if (t == TowerClipType.None)
            {
                return null;
            }

            // A null table on the first call and an empty array are both treated as unbuilt, so
            // the fill below runs once per instance in normal use.
            if (clips == null || clips.Length == 0)
            {
                // The table is sized by the enum count, so each TowerClipType value from 0 to the
                // count minus one has a slot. A value outside that range throws
                // IndexOutOfRangeException at the lookup below.
                clips = new AudioClip[EnumExtensions<TowerClipType>.TotalCount];
                clips[(int)TowerClipType.Player_Shoot] = this.playerTower_shoot;
                clips[(int)TowerClipType.Player_Bomb] = this.playerTower_bomb;
                clips[(int)TowerClipType.Player_Dead] = this.playerTower_dead;
                clips[(int)TowerClipType.Opponent_Shoot] = this.opponentTower_shoot;
                clips[(int)TowerClipType.Opponent_Bomb] = this.opponentTower_bomb;
                clips[(int)TowerClipType.Opponent_Dead] = this.opponentTower_dead;
                clips[(int)TowerClipType.Opponent_Dead2] = this.opponentTower_dead_2;
            }

            // Example: if Player_Bomb casts to 2, index is 2 and the slot filled with
            // playerTower_bomb is returned.
            int index = (int)t;
            return clips[index];
        }
    }

    /// <summary>
    /// Attack clips for six player and nine opponent troops, looked up by TroopAudioType through a
    /// table that is built lazily.
    /// </summary>
    [System.Serializable]
    public class TroopClipAssets_Attack : ITroopClipAssets
    {
        [Header("65. 유닛 공격 : 아군_Rascal")]
        [AssetName("IG_Unit_Attack_R.wav")]
        public AudioClip player_rascal;

        [Header("66. 유닛 공격 : 아군_Bomber")]
        [AssetName("IG_Unit_Attack_B.wav")]
        public AudioClip player_bomber;

        [Header("67. 유닛 공격 : 아군_Ms.Wimbledon")]
        [AssetName("IG_Unit_Attack_M.wav")]
        public AudioClip player_wimbledon;

        [Header("68. 유닛 공격 : 아군_Hammer Kart")]
        [AssetName("IG_Unit_Attack_H.wav")]
        public AudioClip player_hammerKart;

        [Header("69. 유닛 공격 : 아군_V-Bot")]
        [AssetName("IG_Unit_Attack_V.wav")]
        public AudioClip player_vbot;

        [Header("70. 유닛 공격 : 아군_Master Li")]
        [AssetName("IG_Unit_Attack_L.wav")]
        public AudioClip player_masterLi;

        [Header("71. 유닛 공격 : 적군_Warrior")]
        [AssetName("IG_Unit_Attack_W.wav")]
        public AudioClip opponent_warrior;

        [Header("72. 유닛 공격 : 적군_Archer")]
        [AssetName("IG_Unit_Attack_A.wav")]
        public AudioClip opponent_archer;

        [Header("73. 유닛 공격 : 적군_Skeleton Warrior")]
        [AssetName("IG_Unit_Attack_S.wav")]
        public AudioClip opponent_skeletonWarrior;

        [Header("74. 유닛 공격 : 적군_Flail Knight")]
        [AssetName("IG_Unit_Attack_F.wav")]
        public AudioClip opponent_flailKnight;

        [Header("75. 유닛 공격 : 적군_Boss")]
        [AssetName("IG_Unit_Attack_Boss.wav")]
        public AudioClip opponent_boss;

        [Header("76. 유닛 공격 : 적군_General Warrior")]
        [AssetName("IG_Unit_Attack_GW.wav")]
        public AudioClip opponent_generalWarrior;

        [Header("77. 유닛 공격 : 적군_General Archer")]
        [AssetName("IG_Unit_Attack_GA.wav")]
        public AudioClip opponent_generalArcher;

        [Header("78. 유닛 공격 : 적군_General Skeleton Warrior")]
        [AssetName("IG_Unit_Attack_GS.wav")]
        public AudioClip opponent_generalSkeletonWarrior;

        [Header("79. 유닛 공격 : 적군_General Flail Knight")]
        [AssetName("IG_Unit_Attack_GF.wav")]
        public AudioClip opponent_generalFlailKnight;

        /// <summary>
        /// Cache behind Clips. It is filled once and reused, so inspector changes made after the
        /// first lookup are not seen.
        /// </summary>
        AudioClip[] _clips;
        private AudioClip[] Clips {
            get {
                if (_clips == null || _clips.Length == 0)
                {
                    // The table spans the whole TroopAudioType range. Any troop type not assigned
                    // below maps to null rather than failing.
                    _clips = new AudioClip[EnumExtensions<TroopAudioType>.TotalCount];
                    _clips[(int)TroopAudioType.Player_Rascal] = this.player_rascal;
                    _clips[(int)TroopAudioType.Player_Bomber] = this.player_bomber;
                    _clips[(int)TroopAudioType.Player_Wimbledon] = this.player_wimbledon;
                    _clips[(int)TroopAudioType.Player_HammerKart] = this.player_hammerKart;
                    _clips[(int)TroopAudioType.Player_VBot] = this.player_vbot;
                    _clips[(int)TroopAudioType.Player_MasterLi] = this.player_masterLi;
                    _clips[(int)TroopAudioType.Opponent_Warrior] = this.opponent_warrior;
                    _clips[(int)TroopAudioType.Opponent_Archer] = this.opponent_archer;
                    _clips[(int)TroopAudioType.Opponent_SkeletonWarrior] = this.opponent_skeletonWarrior;
                    _clips[(int)TroopAudioType.Opponent_FlailKnight] = this.opponent_flailKnight;
                    _clips[(int)TroopAudioType.Opponent_Boss] = this.opponent_boss;
                    _clips[(int)TroopAudioType.Opponent_GeneralWarrior] = this.opponent_generalWarrior;
                    _clips[(int)TroopAudioType.Opponent_GeneralArcher] = this.opponent_generalArcher;
                    _clips[(int)TroopAudioType.Opponent_GeneralSkeletonWarrior] = this.opponent_generalSkeletonWarrior;
                    _clips[(int)TroopAudioType.Opponent_GeneralFlailKnight] = this.opponent_generalFlailKnight;
                }
                return _clips;
            }
        }

        /// <summary>
        /// Indexes the cached table with the enum's integer value. A type with no attack clip
        /// returns null, and a value at or above the enum count throws IndexOutOfRangeException.
        /// </summary>
        public AudioClip GetClip(TroopAudioType t)
        {
            int index = (int)t;
            return Clips[index];
        }
    }

    /// <summary>
    /// Hit sounds for only the four ranged troops. Every other troop type resolves to null, which
    /// TroopClipAssets.Clips passes on as a missing projectileHit clip.
    /// </summary>
    [System.Serializable]
    public class TroopClipAssets_ProjectileHit : ITroopClipAssets
    {
        [Header("80. 원거리 유닛 공격성공 : 아군_Bomber")]
        [AssetName("IG_Unit_Hit_B.wav")]
        public AudioClip player_bomber;

        [Header("81. 원거리 유닛 공격성공 : 아군_Ms.Wimbledon")]
        [AssetName("IG_Unit_Hit_M.wav")]
        public AudioClip player_wimbledon;

        [Header("82. 원거리 유닛 공격성공 : 적군_Archer")]
        [AssetName("IG_Unit_Hit_A.wav")]
        public AudioClip opponent_archer;

        [Header("83. 원거리 유닛 공격성공 : 적군_General Archer")]
        [AssetName("IG_Unit_Hit_GA.wav")]
        public AudioClip opponent_generalArcher;

        AudioClip[] _clips;
        private AudioClip[] Clips
        {
            get
            {
                if (_clips == null || _clips.Length == 0)
                {
                    // Example: GetClip(Player_Rascal) reads a slot never written here and returns
                    // null, while GetClip(Player_Bomber) returns player_bomber.
                    _clips = new AudioClip[EnumExtensions<TroopAudioType>.TotalCount];
                    _clips[(int)TroopAudioType.Player_Bomber] = this.player_bomber;
                    _clips[(int)TroopAudioType.Player_Wimbledon] = this.player_wimbledon;
                    _clips[(int)TroopAudioType.Opponent_Archer] = this.opponent_archer;
                    _clips[(int)TroopAudioType.Opponent_GeneralArcher] = this.opponent_generalArcher;
                }
                return _clips;
            }
        }

        public AudioClip GetClip(TroopAudioType t)
        {
            int index = (int)t;
            return Clips[index];
        }
    }

    /// <summary>
    /// Death clips for the same fifteen troops as the attack set, stored in a table with the same
    /// layout.
    /// </summary>
    [System.Serializable]
    public class TroopClipAssets_Dead : ITroopClipAssets
    {
        [Header("84. 유닛 사망 : 아군_Rascal")]
        public AudioClip player_rascal;

        [Header("85. 유닛 사망 : 아군_Bomber")]
        public AudioClip player_bomber;

        [Header("86. 유닛 사망 : 아군_Ms.Wimbledon")]
        public AudioClip player_wimbledon;

        [Header("87. 유닛 사망 : 아군_Hammer Kart")]
        public AudioClip player_hammerKart;

        [Header("88. 유닛 사망 : 아군_V-Bot")]
        public AudioClip player_vbot;

        [Header("89. 유닛 사망 : 아군_Master Li")]
        public AudioClip player_masterLi;

        [Header("90. 유닛 사망 : 적군_Warrior")]
        public AudioClip opponent_warrior;

        [Header("91. 유닛 사망 : 적군_Archer")]
        public AudioClip opponent_archer;

        [Header("92. 유닛 사망 : 적군_Skeleton Warrior")]
        public AudioClip opponent_skeletonWarrior;

        [Header("93. 유닛 사망 : 적군_Flail Knight")]
        public AudioClip opponent_flailKnight;

        [Header("94. 유닛 사망 : 적군_Boss")]
        public AudioClip opponent_boss;

        [Header("95. 유닛 사망 : 적군_General Warrior")]
        public AudioClip opponent_generalWarrior;

        [Header("96. 유닛 사망 : 적군_General Archer")]
        public AudioClip opponent_generalArcher;

        [Header("97. 유닛 사망 : 적군_General Skeleton Warrior")]
        public AudioClip opponent_generalSkeletonWarrior;

        [Header("98. 유닛 사망 : 적군_General Flail Knight")]
        public AudioClip opponent_generalFlailKnight;


        AudioClip[] _clips;
        private AudioClip[] Clips
        {
            get
            {
                if (_clips == null || _clips.Length == 0)
                {
                    // Same slot layout as the attack table. Each slot is keyed by the enum value,
                    // so one TroopAudioType reads matching entries from both tables.
                    _clips = new AudioClip[EnumExtensions<TroopAudioType>.TotalCount];
                    _clips[(int)TroopAudioType.Player_Rascal] = this.player_rascal;
                    _clips[(int)TroopAudioType.Player_Bomber] = this.player_bomber;
                    _clips[(int)TroopAudioType.Player_Wimbledon] = this.player_wimbledon;
                    _clips[(int)TroopAudioType.Player_HammerKart] = this.player_hammerKart;
                    _clips[(int)TroopAudioType.Player_VBot] = this.player_vbot;
                    _clips[(int)TroopAudioType.Player_MasterLi] = this.player_masterLi;
                    _clips[(int)TroopAudioType.Opponent_Warrior] = this.opponent_warrior;
                    _clips[(int)TroopAudioType.Opponent_Archer] = this.opponent_archer;
                    _clips[(int)TroopAudioType.Opponent_SkeletonWarrior] = this.opponent_skeletonWarrior;
                    _clips[(int)TroopAudioType.Opponent_FlailKnight] = this.opponent_flailKnight;
                    _clips[(int)TroopAudioType.Opponent_Boss] = this.opponent_boss;
                    _clips[(int)TroopAudioType.Opponent_GeneralWarrior] = this.opponent_generalWarrior;
                    _clips[(int)TroopAudioType.Opponent_GeneralArcher] = this.opponent_generalArcher;
                    _clips[(int)TroopAudioType.Opponent_GeneralSkeletonWarrior] = this.opponent_generalSkeletonWarrior;
                    _clips[(int)TroopAudioType.Opponent_GeneralFlailKnight] = this.opponent_generalFlailKnight;
                }
                return _clips;
            }
        }

        public AudioClip GetClip(TroopAudioType t)
        {
            int index = (int)t;
            return Clips[index];
        }
    }

    /// <summary>
    /// Movement clips. player_hammerKart has a single clip, while the other six units each have two
    /// variants and a ClipType field that picks one of them.
    /// </summary>
    [System.Serializable]
    public class TroopClipAssets_Move : ITroopClipAssets
    {
        [Header("58. 유닛 이동중 : 아군_Hammer Kart")]
        [AssetName("IG_Unit_Moving_H.wav")]
        public AudioClip player_hammerKart;

        [Header("59. 유닛 이동중 : 아군_V-Bot")]
        [AssetName("IG_Unit_Moving_V_001.wav")]
        public AudioClip player_vbot_1;

        [AssetName("IG_Unit_Moving_V_002.wav")]
        public AudioClip player_vbot_2;
        /// <summary>
        /// Chooses player_vbot_1 (A) or player_vbot_2 (B). A is the enum's zero value, so a field
        /// left unset picks the first variant.
        /// </summary>
        public ClipType player_vbot_type;

        [Header("60. 유닛 이동중 : 적군_General Warrior")]
        [AssetName("IG_Unit_Moving_GW_001.wav")]
        public AudioClip opponent_generalWarrior_1;

        [AssetName("IG_Unit_Moving_GW_002.wav")]
        public AudioClip opponent_generalWarrior_2;
        public ClipType opponent_generalWarriorType;

        [Header("61. 유닛 이동중 : 적군_General Archer")]
        [AssetName("IG_Unit_Moving_GA_001.wav")]
        public AudioClip opponent_generalArcher_1;

        [AssetName("IG_Unit_Moving_GA_002.wav")]
        public AudioClip opponent_generalArcher_2;
        /// <summary>
        /// Selector for the General Archer variants, read by get_opponent_generalArcher.
        /// </summary>
        public ClipType opponent_generalArcher;

        [Header("62. 유닛 이동중 : 적군_General Skeleton Warrior")]
        [AssetName("IG_Unit_Moving_GS_001.wav")]
        public AudioClip opponent_generalSkeletonWarrior_1;

        [AssetName("IG_Unit_Moving_GS_002.wav")]
        public AudioClip opponent_generalSkeletonWarrior_2;
        public ClipType opponent_generalSkeletonWarriorType;

        [Header("63. 유닛 이동중 : 적군_General Flail Knight")]
        [AssetName("IG_Unit_Moving_GF_001.wav")]
        public AudioClip opponent_generalFlailKnight_1;

        [AssetName("IG_Unit_Moving_GF_002.wav")]
        public AudioClip opponent_generalFlailKnight_2;
        public ClipType opponent_generalFlailKnightType;

        [Header("64. 유닛 이동중 : 적군_Boss")]
        [AssetName("IG_Unit_Moving_Boss_001.wav")]
        public AudioClip opponent_boss_1;

        [AssetName("IG_Unit_Moving_Boss_002.wav")]
        public AudioClip opponent_boss_2;
        public ClipType opponent_bossType;

        /// <summary>
        /// A is 0 and B is 1, so A is the default for every selector field. Any other value cast
        /// into ClipType reaches the default branches of the get_ methods.
        /// </summary>
        [System.Flags]
        public enum ClipType
        {
            A, B
        }

        AudioClip[] _clips;
        private AudioClip[] Clips
        {
            get
            {
                // Variants are resolved here, once, when the table is first built. Changing a
                // selector field afterwards does not change what GetClip returns for this
                // instance.
                if (_clips == null || _clips.Length == 0)
                {
                    // Troop types with no move clip, such as Player_Rascal or Opponent_Warrior,
                    // stay null in this table.
                    _clips = new AudioClip[EnumExtensions<TroopAudioType>.TotalCount];
                    _clips[(int)TroopAudioType.Player_HammerKart] = this.player_hammerKart;
                    _clips[(int)TroopAudioType.Player_VBot] = this.get_player_vbot();
                    _clips[(int)TroopAudioType.Opponent_Boss] = this.get_opponent_boss();
                    _clips[(int)TroopAudioType.Opponent_GeneralWarrior] = this.get_opponent_generalWarrior();
                    _clips[(int)TroopAudioType.Opponent_GeneralArcher] = this.get_opponent_generalArcher();
                    _clips[(int)TroopAudioType.Opponent_GeneralSkeletonWarrior] = this.get_opponent_generalSkeletonWarrior();
                    _clips[(int)TroopAudioType.Opponent_GeneralFlailKnight] = this.get_opponent_generalFlailKnight();
                }
                return _clips;
            }
        }

        /// <summary>
        /// Reads the cached table, so the variant returned reflects the selectors as they were at
        /// the first lookup.
        /// </summary>
        public AudioClip GetClip(TroopAudioType t)
        {
            int index = (int)t;
            return Clips[index];
        }

        /// <summary>
        /// Returns the variant chosen by player_vbot_type at call time, bypassing the cache. An
        /// undefined ClipType value fails the assertion, which UnityEngine.Debug.Assert logs rather
        /// than throws, and the method then returns null.
        /// </summary>
        public AudioClip get_player_vbot()
        {
            switch (this.player_vbot_type)
            {
                case ClipType.A: return player_vbot_1;
                case ClipType.B: return player_vbot_2;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            return null;
        }

        /// <summary>
        /// Same selection as get_player_vbot, driven by opponent_generalWarriorType.
        /// </summary>
        public AudioClip get_opponent_generalWarrior()
        {
            switch (this.opponent_generalWarriorType)
            {
                case ClipType.A: return opponent_generalWarrior_1;
                case ClipType.B: return opponent_generalWarrior_2;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            return null;
        }

        /// <summary>
        /// Same selection as get_player_vbot, driven by the opponent_generalArcher selector field.
        /// </summary>
        public AudioClip get_opponent_generalArcher()
        {
            switch (this.opponent_generalArcher)
            {
                case ClipType.A: return opponent_generalArcher_1;
                case ClipType.B: return opponent_generalArcher_2;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            return null;
        }

        /// <summary>
        /// Same selection as get_player_vbot, driven by opponent_generalSkeletonWarriorType.
        /// </summary>
        public AudioClip get_opponent_generalSkeletonWarrior()
        {
            switch (this.opponent_generalSkeletonWarriorType)
            {
                case ClipType.A: return opponent_generalSkeletonWarrior_1;
                case ClipType.B: return opponent_generalSkeletonWarrior_2;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            return null;
        }

        /// <summary>
        /// Same selection as get_player_vbot, driven by opponent_generalFlailKnightType.
        /// </summary>
        public AudioClip get_opponent_generalFlailKnight()
        {
            switch (this.opponent_generalFlailKnightType)
            {
                case ClipType.A: return opponent_generalFlailKnight_1;
                case ClipType.B: return opponent_generalFlailKnight_2;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            return null;
        }

        /// <summary>
        /// Same selection as get_player_vbot, driven by opponent_bossType.
        /// </summary>
        public AudioClip get_opponent_boss()
        {
            switch (this.opponent_bossType)
            {
                case ClipType.A: return opponent_boss_1;
                case ClipType.B: return opponent_boss_2;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            return null;
        }
    }

    // Unit Clip
    [System.Serializable]
    class TroopClipAssets
    {
        /// <summary>
        /// All four sets come from the constructor and must be non-null, because Clips calls
        /// GetClip on each of them without checking.
        /// </summary>
        private TroopClipAssets_Attack attackClips;
        private TroopClipAssets_Dead deadClips;
        private TroopClipAssets_Move moveClips;
        private TroopClipAssets_ProjectileHit projectileHitClips;

        public TroopClipAssets(TroopClipAssets_Attack attackClips, TroopClipAssets_Dead deadClips, TroopClipAssets_Move moveClips, TroopClipAssets_ProjectileHit projectileHitClips)
        {
            this.attackClips = attackClips;
            this.deadClips = deadClips;
            this.moveClips = moveClips;
            this.projectileHitClips = projectileHitClips;
        }

        /// <summary>
        /// Builds one TroopClips value by asking every category for the same troop type, and
        /// categories without a clip for it contribute null. Example: for Player_Rascal, attack and
        /// dead come from their tables while move and projectileHit are null.
        /// </summary>
        public TroopClips Clips(TroopAudioType t)
        {
            TroopClips clip = new TroopClips
            {
                attack = this.attackClips.GetClip(t),
                dead = this.deadClips.GetClip(t),
                move = this.moveClips.GetClip(t),
                projectileHit = this.projectileHitClips.GetClip(t),
            };
            return clip;
        }
    }

}
