/*
 * Builds IFeatureLock objects for the option, skill and manage-menu features from TutorialConfig.
 * When the config is inactive, each factory returns a DummyFeatureLock that is never locked.
 * Otherwise, option and manage menu use StageBasedFeatureLock, and skill uses TutorialFeatureLock,
 * which also keeps tutorial stages locked.
 */
using UnityEngine;
using Assets.Game.Players;
using Assets.Game.Stages;


namespace Assets.Game.Tutorials
{
    /// <summary>
    /// IFeatureLock 오브젝트를 생산한다.
    /// </summary>
    public class FeatureLockFactory
    {
        public FeatureLockFactory() {}

        public static IFeatureLock ForOption()
        {
            var info = TutorialConfig.Instance;
            if (info.Active)
            {
                return new StageBasedFeatureLock( info.featureUnlockStages.option );
            }
            else
            {
                return new DummyFeatureLock( false );
            }
        }

        public static IFeatureLock ForSkill()
        {
            var info = TutorialConfig.Instance;
            if (info.Active)
            {
                return new TutorialFeatureLock( info.featureUnlockStages.skill );
            }
            else
            {
                return new DummyFeatureLock( false );
            }
        }

        public static IFeatureLock ForManageMenu()
        {
            var info = TutorialConfig.Instance;
            if (info.Active)
            {
                return new StageBasedFeatureLock( info.featureUnlockStages.manageMenu );
            }
            else
            {
                return new DummyFeatureLock( false );
            }
        }
    }

    /// <summary>
    /// A fixed-answer lock: IsLocked returns the constructor value for any stage, and IsUnlockPoint
    /// always returns false.
    /// </summary>
    class DummyFeatureLock : IFeatureLock
    {
        bool locked;

        public DummyFeatureLock( bool locked )
        {
            this.locked = locked;
        }

        public bool IsLocked( StageKey key )
        {
            return locked;
        }

        public bool IsUnlockPoint( StageKey key )
        {
            return false;
        }
    }

    /// <summary>
    /// 스테이지로만 판단. 튜토리얼학습에 상관 없음.
    /// </summary>
    class StageBasedFeatureLock : IFeatureLock
    {
        int lockstage;

        public StageBasedFeatureLock( int lockstage )
        {
            this.lockstage = lockstage;
        }

        /// <summary>
        /// Locks only non-challenge stages in world 1 or lower up to lockstage, and only until
        /// world 1 stage lockstage has been cleared at least once. For example, with lockstage 5,
        /// stage 1-3 is locked before 1-5 is cleared and unlocked after, while 1-6 and 2-1 are
        /// never locked.
        /// </summary>
        public virtual bool IsLocked( StageKey key )
        {
            if (key.IsChallenge()) { return false; }

            if (key.WorldNum > 1) { return false; }

            var hdb = HistoryDatabase.Instance.Model;
            if (key.StageNum > this.lockstage) { return false; }

            var worldClearStageKey = StageKey.FromWorldStageNum(1,this.lockstage);
            var stageModel = HistoryDatabase.Instance.Model.Get(worldClearStageKey);
            if(stageModel != null && stageModel.ClearCount > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The unlock point is the lock stage itself in world 1 or lower, excluding challenge
        /// stages.
        /// </summary>
        public bool IsUnlockPoint( StageKey key )
        {
            if (key.IsChallenge()) { return false; }

            bool isFirstWorld = (key.WorldNum <= 1);
            bool isLockStage = (key.StageNum == lockstage);
            return isFirstWorld && isLockStage;
        }
    }

    /// <summary>
    /// 튜토리얼 학습여부도 판단한다.
    /// </summary>
    class TutorialFeatureLock : StageBasedFeatureLock
    {
        public TutorialFeatureLock( int lockstage ) : base( lockstage )
        {
        }

        /// <summary>
        /// Tutorial stages stay locked regardless of stage number or clear history; all other
        /// stages follow the stage-based rule.
        /// </summary>
        public override bool IsLocked( StageKey key )
        {
            if (key.IsTutorial())
            {
                return true;
            }
            return base.IsLocked( key );
        }
    }
}
