/*
 * Phase is an immutable triple of priority, key and writable flag, and PhaseKeys holds the fixed
 * instances the guides refer to. Several guides share one instance; for example, four guides all
 * report IntroducePick. ToString pads the priority to four digits, so priority 10 with key
 * DeployTroop prints "0010-DeployTroop", and the strings sort by priority as long as it stays
 * under 10000.
 */
namespace Assets.Game.Tutorials
{
    [System.Serializable]
    public class Phase
    {
        public readonly int priority;
        public readonly string key;
        /// <summary>
        /// Guide_ManageTroop checks this together with TutorialConfig.WritePhase before adding the
        /// phase to the tutorial model. Only DeployTroop and WinTutorialStage are built with false.
        /// </summary>
        public readonly bool writable;

        public Phase(int p, string k, bool writable)
        {
            priority = p;
            key = k;
            this.writable = writable;
        }

        public override string ToString()
        {
            return string.Format("{0:0000}-{1}", priority, key);
        }
    }

    public class PhaseKeys
    {
        /// <summary>
        /// Equals the priority of Complete, the largest value that fits the four-digit ToString
        /// format.
        /// </summary>
        public const int LastPriority = 9999;
        
        public static readonly Phase DeployTroop       = new Phase(10,   "DeployTroop", false);
        public static readonly Phase WinTutorialStage  = new Phase(11,   "WinTutorialStage", false);
        /// <summary>
        /// The key is "IntroduceFoodUpgrade", not the field name, and ToString prints the key.
        /// </summary>
        public static readonly Phase IntroduceGearUpgrade = new Phase(100, "IntroduceFoodUpgrade", writable: true);
        public static readonly Phase IntroduceSkill    = new Phase(200,  "IntroduceSkill", true);
        public static readonly Phase ManageTroopInCombat = new Phase(300, "ManageTroopInCombat", true);
        public static readonly Phase ManageTroop       = new Phase(350,  "ManageTroop", true);
        public static readonly Phase IntroduceChallenge = new Phase(400, "IntroduceChallenge", true);
        public static readonly Phase ManageSpellInCombat = new Phase(425, "ManageSpellInCombat", true);
        public static readonly Phase ManageSpell       = new Phase(450,  "ManageSpell", true);
        public static readonly Phase IntroducePick     = new Phase(500,  "IntroducePick", true);
        public static readonly Phase Complete          = new Phase(9999, "Complete", true);

    }
}
