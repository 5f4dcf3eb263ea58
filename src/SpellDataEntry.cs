/*
 * Holds one serializable spell row keyed by sKey. It has integer parameters, radii, cost, pool
 * size, motion values and cooldown, plus string type, deploy and range columns and float upgrade
 * values. Each property reads or writes its private serialized field directly.
 */
using UnityEngine;

[System.Serializable]
public class SpellDataEntry : GSheetDataEntry
{
	[SerializeField] private string _skey;
	[SerializeField] private string _sname;
	[SerializeField] private string _sdisplayname;
	/// <summary>
	/// The integer parameter and option values here have string counterparts further down under the
	/// same names without the n prefix. They are separate fields, so setting nParamA leaves ParamA
	/// unchanged, and the reverse is also true.
	/// </summary>
	[SerializeField] private int _nparama;
	[SerializeField] private int _nopta;
	[SerializeField] private int _noptb;
	[SerializeField] private int _noptc;
	[SerializeField] private int _noptd;
	/// <summary>
	/// The inner and outer radius are stored independently; nothing here keeps the inner radius at
	/// or below the outer one.
	/// </summary>
	[SerializeField] private int _ninnerradius;
	[SerializeField] private int _nouterradius;
	/// <summary>
	/// nCost and LegacyCost are unrelated fields: one is an int and the other a string, and neither
	/// is derived from the other.
	/// </summary>
	[SerializeField] private int _ncost;
	[SerializeField] private int _npoolsize;
	[SerializeField] private int _nspeed;
	[SerializeField] private int _ngravity;
	/// <summary>
	/// The spell type, deploy type, start and range columns stay raw strings; nothing in this class
	/// parses them into enums or numbers.
	/// </summary>
	[SerializeField] private string _sspelltype;
	[SerializeField] private string _sdeploytype;
	[SerializeField] private string _sstart;
	[SerializeField] private int _ncooltime;
	[SerializeField] private string _sspellrange;
	/// <summary>
	/// These floats sit alongside the string fields UpgradeA to UpgradeC below. The two sets are
	/// not kept in sync, so a reader must choose which one to use.
	/// </summary>
	[SerializeField] private float _fupgradea;
	[SerializeField] private float _fupgradeb;
	[SerializeField] private float _fupgradec;
	/// <summary>
	/// These string columns use property names without a type prefix, unlike the rest of the row,
	/// and are stored exactly as given.
	/// </summary>
	[SerializeField] private string _parama;
	[SerializeField] private string _opta;
	[SerializeField] private string _optb;
	[SerializeField] private string _optc;
	[SerializeField] private string _optd;
	[SerializeField] private string _legacycost;
	[SerializeField] private string _upgradea;
	[SerializeField] private string _upgradeb;
	[SerializeField] private string _upgradec;

	/// <summary>
	/// Nothing here checks that the key is unique or non-empty.
	/// </summary>
	public string sKey {
		get {return _skey;}
		set {_skey = value;}
	}

	public string sName {
		get {return _sname;}
		set {_sname = value;}
	}

	public string sDisplayName {
		get {return _sdisplayname;}
		set {_sdisplayname = value;}
	}

	public int nParamA {
		get { return _nparama; }
		set { _nparama = value;}
	}

	public int nOptA {
		get { return _nopta; }
		set { _nopta = value;}
	}

	public int nOptB {
		get { return _noptb; }
		set { _noptb = value;}
	}

	public int nOptC {
		get { return _noptc; }
		set { _noptc = value;}
	}

	public int nOptD {
		get { return _noptd; }
		set { _noptd = value;}
	}

	public int nInnerRadius {
		get { return _ninnerradius; }
		set { _ninnerradius = value;}
	}

	public int nOuterRadius {
		get { return _nouterradius; }
		set { _nouterradius = value;}
	}

	public int nCost {
		get { return _ncost; }
		set { _ncost = value;}
	}

	public int nPoolSize {
		get { return _npoolsize; }
		set { _npoolsize = value;}
	}

	public int nSpeed {
		get { return _nspeed; }
		set { _nspeed = value;}
	}

	public int nGravity {
		get { return _ngravity; }
		set { _ngravity = value;}
	}

	public string sSpellType {
		get {return _sspelltype;}
		set {_sspelltype = value;}
	}

	public string sDeployType {
		get {return _sdeploytype;}
		set {_sdeploytype = value;}
	}

	public string sStart {
		get {return _sstart;}
		set {_sstart = value;}
	}

	public int nCooltime {
		get { return _ncooltime; }
		set { _ncooltime = value;}
	}

	public string sSpellRange {
		get {return _sspellrange;}
		set {_sspellrange = value;}
	}

    public float fUpgradeA
    {
        get { return _fupgradea; }
        set { _fupgradea = value; }
    }

    public float fUpgradeB
    {
        get { return _fupgradeb; }
        set { _fupgradeb = value; }
    }

    public float fUpgradeC
    {
        get { return _fupgradec; }
        set { _fupgradec = value; }
    }

	/// <summary>
	/// Returns the string column, not nParamA, so the value may be text even where an integer
	/// exists.
	/// </summary>
	public string ParamA {
		get {return _parama;}
		set {_parama = value;}
	}

	public string OptA {
		get {return _opta;}
		set {_opta = value;}
	}

	public string OptB {
		get {return _optb;}
		set {_optb = value;}
	}

	public string OptC {
		get {return _optc;}
		set {_optc = value;}
	}

	public string OptD {
		get {return _optd;}
		set {_optd = value;}
	}

	public string LegacyCost {
		get {return _legacycost;}
		set {_legacycost = value;}
	}

	public string UpgradeA {
		get {return _upgradea;}
		set {_upgradea = value;}
	}

	public string UpgradeB {
		get {return _upgradeb;}
		set {_upgradeb = value;}
	}

	public string UpgradeC {
		get {return _upgradec;}
		set {_upgradec = value;}
	}


}
