/*
 * Rules for spell pieces. A spell is ready when its cooldown is full and the player is allowed to
 * deploy it. Its deploy type, read once from the spell table, decides the input: Deploy spells are
 * dragged, Immediate spells are clicked, and Passive spells take neither.
 */
using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Players;

namespace Assets.Game.UI.Combat.Pieces
{
    internal class PieceStrategy_Spell : IPieceStrategy
    {
        EntityType enttype;
        StandalonePlayer player;
        /// <summary>
        /// None is used to mean "not loaded yet", so a spell whose table entry converts to None is
        /// looked up again on every access.
        /// </summary>
        DeployType _deployType;

        public PieceStrategy_Spell(EntityType enttype, StandalonePlayer player)
        {
            this.enttype = enttype;
            this.player = player;
        }

        public float NormalizedCooltime { get { var mgr = CooltimeManager.Instance; return mgr.GetNormalizedValue(enttype); } }
        DeployType DeployType
        {
            get
            {
                if (_deployType == DeployType.None)
                {
                    var entry = EntityDataTable.Instance.GetSpell(enttype);
                    _deployType = EnumExtensions<DeployType>.ConvertEnum(entry.sDeployType);
                }
                return _deployType;
            }
        }
        public bool IsPassive { get { return DeployType == DeployType.Passive; } }

        public bool Draggable
        {
            get
            {
                bool isdrag = (DeployType == DeployType.Deploy);
                if (!isdrag) { return false; }
                return IsReady;
            }
        }
        public bool IsReady
        {
            get
            {
                // A normalized cooldown below 1 means it is still charging; for example, 0.99 is
                // not ready, and 1 is.
                if (NormalizedCooltime < 1f) { return false; }
                return player.CanSpellDeploy(enttype);
            }
        }
        public bool Clickable
        {
            get
            {
                bool isclick = (DeployType == DeployType.Immediate);
                if (!isclick) { return false; }
                return IsReady;
            }
        }

        public FixedDeck GetDeck(StandalonePlayer player)
        {
            return player.spellDeck;
        }
        public EntityCard GetCard(StandalonePlayer player, EntityType type)
        {
            return player.FindSpellEntityCard(type);
        }
    }
}
