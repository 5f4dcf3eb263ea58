/*
 * Holds one serializable row of five integers. Unity stores the private [SerializeField] fields,
 * and each public property reads or writes its field directly, with no checks or conversion.
 */
using UnityEngine;

/// <summary>
/// Marking the class System.Serializable lets Unity serialize instances held inside other
/// serialized objects.
/// </summary>
[System.Serializable]
public class ChallengeDataEntry : GSheetDataEntry
{
	[SerializeField] private int _nnum;
	[SerializeField] private int _nunlock;
	[SerializeField] private int _nprev;
	[SerializeField] private int _ngoldfirst;
	[SerializeField] private int _ngoldrepeat;
	

	public int nNum {
		get { return _nnum; }
		set { _nnum = value;}
	}

	public int nUnlock {
		get { return _nunlock; }
		set { _nunlock = value;}
	}

	public int nPrev {
		get { return _nprev; }
		set { _nprev = value;}
	}

	public int nGoldFirst {
		get { return _ngoldfirst; }
		set { _ngoldfirst = value;}
	}

	public int nGoldRepeat {
		get { return _ngoldrepeat; }
		set { _ngoldrepeat = value;}
	}

}
