/*
 * Rules for troop pieces. A troop is ready once its cooldown is full. It can be dragged whenever
 * the player is allowed to deploy it, whatever the cooldown. It is never clickable and never
 * passive.
 */
using Assets.Game.Core;
using Assets.Game.Players;

namespace Assets.Game.UI.Combat.Pieces
{
    internal class PieceStrategy_Troop : IPieceStrategy
    {
        EntityType enttype;
        StandalonePlayer player;

        public PieceStrategy_Troop(EntityType enttype, StandalonePlayer player)
        {
            this.enttype = enttype;
            this.player = player;
        }

        public float NormalizedCooltime { get { var mgr = Players.CooltimeManager.Instance; return mgr.GetNormalizedValue(enttype); } }
        public bool IsPassive { get { return false; } }

        public Decks.FixedDeck GetDeck(StandalonePlayer player) { return player.troopDeck; }
        public Decks.EntityCard GetCard(StandalonePlayer player, EntityType type) { return player.FindTroopEntityCard(type); }

        /// <summary>
        /// Unlike the spell rules, this flag does not check IsReady.
        /// </summary>
        public bool Draggable { get { return player.CanTroopDeploy(enttype); } }
        public bool IsReady
        {
            get
            {
                if (NormalizedCooltime < 1f) { return false; }
                return true;
            }
        }
        public bool Clickable { get { return false; } }
    }
}
