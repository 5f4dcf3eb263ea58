/*
 * Holds one serializable row per nLevel with four parallel food and mana values: initial amount,
 * total, recovery and upgrade cost. Each property reads or writes its private serialized field
 * directly.
 */
using UnityEngine;

[System.Serializable]
public class ResourceLevelDataEntry : GSheetDataEntry
{
	[SerializeField] private int _nlevel;
	/// <summary>
	/// Nothing here keeps the initial amounts at or below the totals; for example, an initial value
	/// of 12 with a total of 10 is stored unchanged.
	/// </summary>
	[SerializeField] private int _nfoodinitial;
	[SerializeField] private int _nfoodtotal;
	[SerializeField] private int _nfoodrecovery;
    [SerializeField] private int _nfoodupgradecost;
	[SerializeField] private int _nmanainitial;
	[SerializeField] private int _nmanatotal;
	[SerializeField] private int _nmanarecovery;
	[SerializeField] private int _nmanaupgradecost;

	public int nLevel {
		get { return _nlevel; }
		set { _nlevel = value;}
	}

	public int nFoodInitial {
		get { return _nfoodinitial; }
		set { _nfoodinitial = value;}
	}

	public int nFoodTotal {
		get { return _nfoodtotal; }
		set { _nfoodtotal = value;}
	}

	public int nFoodRecovery {
		get { return _nfoodrecovery; }
		set { _nfoodrecovery = value;}
	}
    
    public int nFoodUpgradeCost {
        get { return _nfoodupgradecost; }
        set { _nfoodupgradecost = value; }
    }

	public int nManaInitial {
		get { return _nmanainitial; }
		set { _nmanainitial = value;}
	}

	public int nManaTotal {
		get { return _nmanatotal; }
		set { _nmanatotal = value;}
	}

	public int nManaRecovery {
		get { return _nmanarecovery; }
		set { _nmanarecovery = value;}
	}

	public int nManaUpgradeCost {
		get { return _nmanaupgradecost; }
		set { _nmanaupgradecost = value;}
	}

}
