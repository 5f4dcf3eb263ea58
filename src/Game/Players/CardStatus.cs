using System;
using System.Xml.Serialization;
using Assets.Game.Core;

namespace Assets.Game.Players
{
    /// <summary>
    /// The player's card of one troop or spell: its type and level. Level 0 means locked.
    /// </summary>
    [Serializable]
    public class CardStatus
    {
        [XmlAttribute("type")]
        public EntityType Type;

        [XmlAttribute("lv")]
        public int Level;

        /// <summary>
        /// Set once the player has looked at the card in the manage menu; until then it is marked
        /// new.
        /// </summary>
        [XmlAttribute("new-notified")]
        public bool NewNotified;

        public CardStatus Clone()
        {
            return new CardStatus() { Type = this.Type, Level = this.Level, NewNotified = this.NewNotified };
        }

        public override string ToString()
        {
            return string.Format("CardStatus[Type={0},Level={1}]", Type, Level);
        }
    }
}
