/*
 * Holds one serializable row that maps a string key to eight text values, one per language code:
 * en, ko, es, zh, de, fr, ru and ja. Each property reads or writes its private serialized field
 * directly, with no fallback between languages.
 */
using UnityEngine;

[System.Serializable]
public class MultiLanguageDataEntry : GSheetDataEntry
{
	/// <summary>
	/// Nothing in this class checks that the key is unique or non-empty.
	/// </summary>
	[SerializeField] private string _skey;
	[SerializeField] private string _sen;
	[SerializeField] private string _sko;
	[SerializeField] private string _ses;
	[SerializeField] private string _szh;
	[SerializeField] private string _sde;
	[SerializeField] private string _sfr;
	[SerializeField] private string _sru;
	[SerializeField] private string _sja;

	public string sKey {
		get {return _skey;}
		set {_skey = value;}
	}

	public string sEn {
		get {return _sen;}
		set {_sen = value;}
	}

	public string sKo {
		get {return _sko;}
		set {_sko = value;}
	}

	public string sEs {
		get {return _ses;}
		set {_ses = value;}
	}

	public string sZh {
		get {return _szh;}
		set {_szh = value;}
	}

	public string sDe {
		get {return _sde;}
		set {_sde = value;}
	}

	public string sFr {
		get {return _sfr;}
		set {_sfr = value;}
	}

	public string sRu {
		get {return _sru;}
		set {_sru = value;}
	}

	public string sJa {
		get {return _sja;}
		set {_sja = value;}
	}

}
