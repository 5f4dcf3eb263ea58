/*
 * Groups the deploy, waiting and flat pieces for one troop entity type and keeps a static table of
 * facades, one slot per player troop type. Any piece can find its siblings by type through this
 * table. Register stores a facade in the slot computed by MakeIndex, and Find reads the same slot,
 * so Find returns null for a type until its facade has registered.
 */
namespace Assets.Game.UI.Combat.Pieces
{
    class TroopPieceFacade : UnityEngine.MonoBehaviour {
        [UnityEngine.SerializeField] Core.EntityType entityType;
        [UnityEngine.SerializeField] private TroopDeployPiece deployPiece;
        [UnityEngine.SerializeField] private TroopWaitingPiece waitingPiece;
        [UnityEngine.SerializeField] private TroopFlatPiece flatPiece;


        static TroopPieceFacade[] pieces = new TroopPieceFacade[Core.EntityTypeExtensions.PlayerTroopUnitTypes.Length];
        public static TroopPieceFacade Find(Core.EntityType t) {
            var index = MakeIndex(t);
            return pieces[index];
        }

        public static void Register(TroopPieceFacade p) {
            var index = MakeIndex(p.entityType);
            pieces[index] = p;
        }

        public static int MakeIndex(Core.EntityType t) {
            // Shifts entity type values down by one, so value 1 maps to slot 0 and value N to slot
            // N−1.
            return (int)(t - 1);
        }


        public TroopDeployPiece DeployPiece { get { return deployPiece; } }
        public TroopWaitingPiece WaitingPiece { get { return waitingPiece; } }
        public TroopFlatPiece FlatPiece { get { return flatPiece; } }

        public void Initialize(Core.EntityType entType, TroopDeployPiece deploy, TroopWaitingPiece waiting, TroopFlatPiece flat) {
            entityType = entType;
            deployPiece = deploy;
            waitingPiece = waiting;
            flatPiece = flat;
            // Names the game object after the entity type so each facade can be told apart in the
            // hierarchy.
            this.name = string.Format("DeployPieceFacade_{0}", entType.ToString());
        }
    }
}
