/*
 * Holds one serializable row keyed by the string sKey: three float values, two unlock integers and
 * a pair of level bounds. Each property reads or writes its private serialized field directly.
 */
using UnityEngine;

[System.Serializable]
public class LevelUpDataEntry : GSheetDataEntry
{
	[SerializeField] private string _skey;
	[SerializeField] private float _fupgradea;
	[SerializeField] private float _fupgradeb;
	[SerializeField] private float _fupgradec;
	[SerializeField] private int _nunlockcost;
	[SerializeField] private int _nunlockstar;
	/// <summary>
	/// Nothing here keeps nInitialLevel at or below nMaxLevel; both are returned exactly as stored.
	/// </summary>
	[SerializeField] private int _ninitiallevel;
	[SerializeField] private int _nmaxlevel;

	public string sKey {
		get {return _skey;}
		set {_skey = value;}
	}

	public float fUpgradeA {
		get { return _fupgradea; }
		set { _fupgradea = value;}
	}

	public float fUpgradeB {
		get { return _fupgradeb; }
		set { _fupgradeb = value;}
	}

	public float fUpgradeC {
		get { return _fupgradec; }
		set { _fupgradec = value;}
	}

	public int nUnlockCost {
		get { return _nunlockcost; }
		set { _nunlockcost = value;}
	}

	public int nUnlockStar {
		get { return _nunlockstar; }
		set { _nunlockstar = value;}
	}

	public int nInitialLevel {
		get { return _ninitiallevel; }
		set { _ninitiallevel = value;}
	}

	public int nMaxLevel {
		get { return _nmaxlevel; }
		set { _nmaxlevel = value;}
	}

}
