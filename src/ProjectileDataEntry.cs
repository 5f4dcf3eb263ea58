/*
 * Holds one serializable row keyed by sKey, with integer motion and splash values, a pool size and
 * text columns. Each property reads or writes its private serialized field directly.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileDataEntry : GSheetDataEntry
{
	[SerializeField] private string _skey;
	[SerializeField] private string _sname;
	[SerializeField] private int _nspeed;
	[SerializeField] private int _ngravity;
	[SerializeField] private int _nsplashrange;
	/// <summary>
	/// Stored as raw text; nothing here parses or checks it.
	/// </summary>
	[SerializeField] private string _sfsm;
	[SerializeField] private int _npoolsize;
	/// <summary>
	/// Kept as an unparsed string; any format check happens wherever it is read.
	/// </summary>
	[SerializeField] private string _sstartpos;
	/// <summary>
	/// Stored as an int rather than a bool, so any integer value is kept as is.
	/// </summary>
	[SerializeField] private int _nknockable;
	[SerializeField] private float _fdebugduration;

	public string sKey {
		get {return _skey;}
		set {_skey = value;}
	}

	public string sName {
		get {return _sname;}
		set {_sname = value;}
	}

	public int nSpeed {
		get { return _nspeed; }
		set { _nspeed = value;}
	}

	public int nGravity {
		get { return _ngravity; }
		set { _ngravity = value;}
	}

	public int nSplashRange {
		get { return _nsplashrange; }
		set { _nsplashrange = value;}
	}

	public string sFSM {
		get {return _sfsm;}
		set {_sfsm = value;}
	}

	public int nPoolSize {
		get { return _npoolsize; }
		set { _npoolsize = value;}
	}

	public string sStartPos {
		get {return _sstartpos;}
		set {_sstartpos = value;}
	}

	public int nKnockable {
		get { return _nknockable; }
		set { _nknockable = value;}
	}

	public float fDebugDuration {
		get { return _fdebugduration; }
		set { _fdebugduration = value;}
	}

}
