/*
 * One row of troop stats read from the troop sheet. Each serialized field holds one raw column
 * value, and a public property reads and writes it unchanged. String columns such as projectile,
 * FSM, attack type, deploy, audio and weight remain strings for other code to interpret. Rows are
 * reached through the troop table, which is keyed by EntityType.
 */
using Assets.Game.Core;
using Assets.Game.DataSheets;
using System;
using Assets.Game.Sounds.Channels;
using Assets.QuaneRio;
using UnityEngine;

[Serializable]
public class TroopDataEntry : GSheetDataEntry
{
  /// <summary>
  /// The field prefixes match the declared types: _s for string, _n for int and _f for float. The
  /// property drops the underscore and adjusts case, so _nhitspeed becomes nHitSpeed.
  /// </summary>
  [SerializeField] string _skey;
  [SerializeField] string _sname;
  [SerializeField] int _nhealth;
  [SerializeField] int _nhitspeed;
  [SerializeField] int _ndamage;
  [SerializeField] int _ncost;
  [SerializeField] int _ncount;
  [SerializeField] int _ndef;
  [SerializeField] int _nattackrange;
  [SerializeField] int _ndetectrange;
  [SerializeField] int _nspeed;
  [SerializeField] string _sprojectile;
  /// <summary>
  /// The only float columns are projectile scale and the two deploy timings. All other numeric
  /// columns are whole numbers.
  /// </summary>
  [SerializeField] float _fprojectilescale;
  [SerializeField] string _sfsm;
  [SerializeField] int _nrewardgold;
  [SerializeField] int _npoolsize;
  [SerializeField] int _ncooltime;
  [SerializeField] string _sattacktype;
  [SerializeField] string _sdeploy;
  [SerializeField] float _fdeploywait;
  [SerializeField] float _fdeployduration;
  [SerializeField] string _saudio;
  [SerializeField] string _sweight;
  [SerializeField] int _nendurable;

  /// <summary>
  /// Unity serializes the private fields through SerializeField, not the properties. Renaming a
  /// field without FormerlySerializedAs loses its saved value.
  /// </summary>
  public string sKey
  {
    get { return _skey; }
    set { _skey = value; }
  }

  public string sName
  {
    get { return _sname; }
    set { _sname = value; }
  }

  /// <summary>
  /// No property checks or converts its value, so a zero or negative health, cost or speed is
  /// stored exactly as given.
  /// </summary>
  public int nHealth
  {
    get { return _nhealth; }
    set { _nhealth = value; }
  }

  public int nHitSpeed
  {
    get { return _nhitspeed; }
    set { _nhitspeed = value; }
  }

  public int nDamage
  {
    get { return _ndamage; }
    set { _ndamage = value; }
  }

  public int nCost
  {
    get { return _ncost; }
    set { _ncost = value; }
  }

  public int nCount
  {
    get { return _ncount; }
    set { _ncount = value; }
  }

  public int nDef
  {
    get { return _ndef; }
    set { _ndef = value; }
  }

  public int nAttackRange
  {
    get { return _nattackrange; }
    set { _nattackrange = value; }
  }

  public int nDetectRange
  {
    get { return _ndetectrange; }
    set { _ndetectrange = value; }
  }

  public int nSpeed
  {
    get { return _nspeed; }
    set { _nspeed = value; }
  }

  public string sProjectile
  {
    get { return _sprojectile; }
    set { _sprojectile = value; }
  }

  public float fProjectileScale
  {
    get { return _fprojectilescale; }
    set { _fprojectilescale = value; }
  }

  public string sFSM
  {
    get { return _sfsm; }
    set { _sfsm = value; }
  }


  public int nRewardGold
  {
    get { return _nrewardgold; }
    set { _nrewardgold = value; }
  }

  public int nPoolSize
  {
    get { return _npoolsize; }
    set { _npoolsize = value; }
  }

  public int nCooltime
  {
    get { return _ncooltime; }
    set { _ncooltime = value; }
  }

  public string sAttackType
  {
    get { return _sattacktype; }
    set { _sattacktype = value; }
  }

  public string sDeploy
  {
    get { return _sdeploy; }
    set { _sdeploy = value; }
  }

  public float fDeployWait
  {
    get { return _fdeploywait; }
    set { _fdeploywait = value; }
  }

  public float fDeployDuration
  {
    get { return _fdeployduration; }
    set { _fdeployduration = value; }
  }

  public string sAudio
  {
    get { return _saudio; }
    set { _saudio = value; }
  }

  public string sWeight
  {
    get { return _sweight; }
    set { _sweight = value; }
  }

  public int nEndurable
  {
    get { return _nendurable; }
    set { _nendurable = value; }
  }
}
