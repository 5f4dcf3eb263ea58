/*
 * One reward row that pairs a world number and a stage number with two gold amounts. The
 * properties pass the serialized values through unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldStageRewardDataEntry : GSheetDataEntry
{
  /// <summary>
  /// Rows carry no key of their own and are loaded into a list, so any lookup must match nWorld and
  /// nStage.
  /// </summary>
  [SerializeField] int _nworld;
  [SerializeField] int _nstage;
  [SerializeField] int _ngoldfirst;
  [SerializeField] int _ngoldrepeat;


  public int nWorld
  {
    get { return _nworld; }
    set { _nworld = value; }
  }

  public int nStage
  {
    get { return _nstage; }
    set { _nstage = value; }
  }

  public int nGoldFirst
  {
    get { return _ngoldfirst; }
    set { _ngoldfirst = value; }
  }

  public int nGoldRepeat
  {
    get { return _ngoldrepeat; }
    set { _ngoldrepeat = value; }
  }
}
