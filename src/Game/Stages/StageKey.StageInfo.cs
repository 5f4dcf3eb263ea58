
/*
 * Classifies a stage key by category and loads the data tied to its stage name. LoadModel derives
 * the config name from StageName, looks up the config and the stage in their databases, builds an
 * override config and logs what was found. The star cap and the stage type both follow from
 * IsChallenge.
 */
namespace Assets.Game.Stages
{
    public partial struct StageKey
    {
        public bool IsTutorial()
        {
            // Uses the struct's == operator, so all four fields must match the world 1, stage 1
            // key, devname included.
            return TutorialKey == this;
        }

        public bool IsChallenge()
        {
            return StageCategory == Category.Challenge;
        }

        /// <summary>
        /// Extra keys return false here, even though stype reports them as Normal.
        /// </summary>
        public bool IsNormal()
        {
            return StageCategory == Category.WorldStage;
        }

        /// <summary>
        /// The stage type the key itself tells: Challenge for a challenge key, else Normal.
        /// </summary>
        public StageType stype
        {
            get { return IsChallenge() ? StageType.Challenge : StageType.Normal; }
        }

        /// load stage setting and override setting. 
        public bool LoadModel(out StageModel stage, out ConfigModel config, out OverrideConfig overrideConfig, out string err)
        {
            var stageName = StageName;
            var configName = ConfigContainer.MakeName(stageName);

            // A missing config is not an error: a default ConfigModel is used instead. config is
            // also set when the stage lookup below fails.
            var found = ConfigDatabase.Instance.Find(configName, out config);
            if (!found)
            {
                config = new ConfigModel();
            }

            // Only a missing stage fails the load; err then carries the stage name and
            // overrideConfig is null.
            if (!StageDatabase.Instance.Find(stageName, out stage))
            {
                err = string.Format("Cannot find Stage='{0}'", stageName);
                overrideConfig = null;
                return false;
            }

            overrideConfig = new OverrideConfig(stageName);

            err = null;

            // for debug
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("load stage {0}", stageName);
            // found reflects the database lookup, so a defaulted config is not listed in the log.
            if (found)
            {
                sb.Append(",config");
            }
            if (overrideConfig.Player != null)
            {
                sb.Append(",player");
            }
            if (overrideConfig.Stats != null)
            {
                sb.Append(",stats");
            }
            UnityEngine.Debug.Log(sb.ToString());

            return true;
        }

        public int GetMaxStarCount()
        {
            // Extra keys are not challenges, so they get the normal cap of 3.
            if (IsChallenge())
                return MaxStarCountForChallenge;
            return MaxStarCountForNormal;
        }

        public const int MaxStarCountForChallenge = 1;
        public const int MaxStarCountForNormal = 3;
    }
}
