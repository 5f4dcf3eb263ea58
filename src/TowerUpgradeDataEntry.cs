/*
 * Holds one serializable row of tower values for a single nLevel: health, damage, attack range,
 * hit speed, defense and cost. Each property reads or writes its private serialized field
 * directly.
 */
using UnityEngine;

[System.Serializable]
public class TowerUpgradeDataEntry : GSheetDataEntry
{
	/// <summary>
	/// Nothing in this class checks that levels are unique, positive or ordered across rows.
	/// </summary>
	[SerializeField] private int _nlevel;
	[SerializeField] private int _nhealth;
	[SerializeField] private int _ndamage;
	[SerializeField] private int _nattackrange;
	[SerializeField] private int _nhitspeed;
	[SerializeField] private int _ndef;
	[SerializeField] private int _ncost;

	public int nLevel {
		get { return _nlevel; }
		set { _nlevel = value;}
	}

	public int nHealth {
		get { return _nhealth; }
		set { _nhealth = value;}
	}

	public int nDamage {
		get { return _ndamage; }
		set { _ndamage = value;}
	}

	public int nAttackRange {
		get { return _nattackrange; }
		set { _nattackrange = value;}
	}

	public int nHitSpeed {
		get { return _nhitspeed; }
		set { _nhitspeed = value;}
	}

	public int nDef {
		get { return _ndef; }
		set { _ndef = value;}
	}

	public int nCost {
		get { return _ncost; }
		set { _ncost = value;}
	}

}
