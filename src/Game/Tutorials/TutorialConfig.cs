/*
 * A serializable settings object reached through a settable static Instance. Active and WritePhase
 * expose inspector fields as read-only properties. Two nested classes hold stage numbers, one for
 * unlocking features and one for phases. Overwrite copies selected values from another
 * TutorialConfig, and Apply does nothing.
 */
using Assets.QuaneRio.Utils;

using UnityEngine;

namespace Assets.Game.Tutorials
{
    [System.Serializable]
    public class TutorialConfig : IConfig
    {
        public static TutorialConfig Instance { get; set; }

        static TutorialConfig()
        {
            // Runs once before the type is first used, while the auto-property still holds its
            // default null.
            Debug.Assert(Instance == null);
        }

        [SerializeField]
        private bool active = false;
        public bool Active
        {
            get { return active; }
        }

        [SerializeField]
        private bool writePhase = true;
        public bool WritePhase
        {
            get { return writePhase; }
        }

        [System.Serializable]
        public class FeatureUnlockStages
        {
            public int option = 1;
            public int skill = 2;
            public int manageMenu = 2;
            public int challenge = 5;
        }
        public FeatureUnlockStages featureUnlockStages;

        [System.Serializable]
        public class PhaseStages
        {
            public int troopDeploy = 1;
            public int foodUpgrade = 1;
            public int skillDeploy = 1;
        }
        public PhaseStages phaseStages;



        #region IConfig

        /**
         * <summary>%{설정을 덮어씁니다.}</summary>
         */
        public void Overwrite(IConfig config)
        {
            TutorialConfig castConfig = config as TutorialConfig;

            // If the argument is not a TutorialConfig, castConfig is null. Debug.Assert reports
            // it, and the next line then throws.
            Debug.Assert(castConfig != null);

            // Only active and featureUnlockStages are copied; writePhase and phaseStages keep
            // their current values. featureUnlockStages is a class, so both configs end up sharing
            // the same object.
            this.active = castConfig.active;
            this.featureUnlockStages = castConfig.featureUnlockStages; 
        }

        /**
         * <summary>%{설정에 따라 적용할 부분이 있다면 적용해 주세요.}</summary>
         */
        public void Apply()
        {
        }

        #endregion IConfig
    }
}
