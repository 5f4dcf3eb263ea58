/*
 * Records one combat entity's type, level (starting at 1) and a kill count that only grows by one
 * per call.
 */
using Assets.Game.Core;

namespace Assets.Game.Stages {

    public class CombatEntityResult {
        public EntityType type;
        public int killcount;
        public int level = 1;

        public CombatEntityResult(){

        }

        public void IncreaseKillCount(){
            killcount++;
        }
    }

}
