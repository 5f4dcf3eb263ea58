/*
 * Serializable tower state that holds only a level. The level starts at 1 and is written to XML as
 * the lv attribute.
 */
using Assets.Game.Decks;
using Assets.Game.DataSheets;
using Assets.Game.Core;

using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Game.Players {
	[System.Serializable]
    public class TowerStatus {
		int level = 1;
		
		public TowerStatus() {
		}

		[XmlAttribute(AttributeName="lv")]
		public int Level {
			get {
				return level;
			}
			set {
				// The assertion only reports a non-positive level; the value is stored anyway.
				Debug.Assert(value > 0, "now allow level={0} tower!", value);
				this.level = value;
            }
		}
	}

}
