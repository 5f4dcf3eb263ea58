/*
 * Keeps a static registry of spell pieces, one slot per spell type, so any code can reach the
 * deploy and waiting pieces of a spell by its EntityType. Each facade is stored with Register and
 * fetched with Find or one of the named shortcut properties, using the slot index from MakeIndex.
 * SetEnable switches both pieces on or off after saving their current active state, and
 * RestoreEnableFlags puts back what SetEnable saved.
 */
using Assets.Game.Core;
using UnityEngine;
using Zenject;

namespace Assets.Game.UI.Combat.Pieces
{
	class SpellPieceFacade : MonoBehaviour
	{
		[SerializeField]
		EntityType entityType;
		[SerializeField]
		SpellDeployPiece deployPiece;
		[SerializeField]
		SpellWaitingPiece waitingPiece;

		/// <summary>
		/// State saved by SetEnable. Only one level is kept, so a second SetEnable before a restore
		/// saves the state that the first call set.
		/// </summary>
		bool savedDeployPiece, savedWaitingPiece;
		bool savedEnableFlag;
		bool enableFlag = true;
		/// <summary>
		/// The array is sized from the number of spell types, so every valid index is in
		/// 0..Length-1. Slots stay null until Register fills them.
		/// </summary>
		static SpellPieceFacade[] pieces = new SpellPieceFacade[EntityTypeExtensions.SpellUnitTypes.Length];
		static public SpellPieceFacade Find(EntityType t)
		{
			// Returns null for a type that has not been registered. A type whose index falls
			// outside the array throws IndexOutOfRangeException.
			int index = MakeIndex(t);
			return pieces[index];
		}
		static public void Register(SpellPieceFacade p)
		{
			int index = MakeIndex(p.entityType);
			// A second facade with the same type overwrites the first, so the last registration
			// wins.
			pieces[index] = p;
		}
		static public int MakeIndex(EntityType t)
		{
			// Maps a type to a slot by subtracting 2001 from its integer value. For example, a
			// type with value 2003 maps to index 2.
			return (int)t - 2001;
		}
		static public SpellPieceFacade GearBoost { get { return SpellPieceFacade.Find(NameEntityTypeTable.Instance.Spell_GearBoost); } }
		static public SpellPieceFacade Fireball { get { return SpellPieceFacade.Find(NameEntityTypeTable.Instance.Spell_Fireball); } }
		static public SpellPieceFacade Heal { get { return SpellPieceFacade.Find(NameEntityTypeTable.Instance.Spell_Heal); } }
		static public SpellPieceFacade Rage { get { return SpellPieceFacade.Find(NameEntityTypeTable.Instance.Spell_Rage); } }
		static public SpellPieceFacade Relocate { get { return SpellPieceFacade.Find(NameEntityTypeTable.Instance.Spell_Relocate); } }
		static public SpellPieceFacade Lightning { get { return SpellPieceFacade.Find(NameEntityTypeTable.Instance.Spell_Lightning); } }

		public SpellDeployPiece DeployPiece { get { return deployPiece; } }
		public SpellWaitingPiece WaitingPiece { get { return waitingPiece; } }

		public void Initialize(EntityType entType, SpellDeployPiece deploy, SpellWaitingPiece waiting)
		{
			entityType = entType;
			deployPiece = deploy;
			waitingPiece = waiting;
			// Also renames the GameObject, for example to SpellPieceFacade_X for type X.
			this.name = string.Format("SpellPieceFacade_{0}", entType.ToString());
		}
		public bool CanUse()
		{
			return this.enableFlag;
		}
		public void SetEnable(bool b)
		{
			savedEnableFlag = enableFlag;
			savedDeployPiece = this.deployPiece.gameObject.activeSelf;
			savedWaitingPiece = this.waitingPiece.gameObject.activeSelf;
			this.enableFlag = b;

			deployPiece.gameObject.SetActive(b);
			waitingPiece.gameObject.SetActive(b);
		}
		public void RestoreEnableFlags()
		{
			this.enableFlag = savedEnableFlag;
			deployPiece.gameObject.SetActive(savedDeployPiece);
			waitingPiece.gameObject.SetActive(savedWaitingPiece);
		}
	}
}
