/*
 * Builds one world's page of stage buttons from pooled instances. BeginInitialize works over
 * several frames: it reads the slot positions from the position matrix, then fills six stacks of
 * inactive instances under a pool root, an open and a locked stack for each stage type. Setting
 * WorldNum then fills every slot. Each slot pops an open button and swaps it for a locked one when
 * its play history says it is locked. It hides slots beyond the world's stage list and wires open
 * buttons to report clicks, with world and one-based stage numbers, to the StageListView on this
 * object. WorldNum can only be set after BeginInitialize has finished.
 */
namespace Assets.Game.UI.Menus.StageSelect
{
  using System.Collections;
  using UnityEngine;
  using UnityEngine.UI;
  using QuaneRio.UI;
  using QuaneRio.Extensions;
  using Game.Players;
  using Game.Stages;
  using QuaneRio;
  using QuaneRio.Utils;
  using Vexe.Runtime.Types;
  using Zenject;

  /// <summary>
  /// The patterns match the name prefixes of the per-type prefab fields below.
  /// </summary>
  [DefineCategory("normal", Pattern = "^normal_")]
  [DefineCategory("challenge", Pattern = "^challenge_")]
  [DefineCategory("boss", Pattern = "^boss_")]
  internal class StageListViewHandler : BaseBehaviour
  {
    private StageListView _baseview;

    public GameObject normal_buttonPrefab;

    public GameObject normal_lockButtonPrefab;

    public GameObject challenge_buttonPrefab;

    public GameObject challenge_lockButtonPrefab;

    public GameObject boss_buttonPrefab;

    public GameObject boss_lockButtonPrefab;

    /// <summary>
    /// Instances created for each of the six stacks; spawning asserts when a stack is empty, so a
    /// type's open and locked stacks must cover that type's slots on a page.
    /// </summary>
    public int poolSize = 10;

    [SerializeField]
    private ButtonPositionMatrix _positionMatrix;

    /// <summary>
    /// -1 means unset; the WorldNum setter asserts it is still -1 and accepts only a positive
    /// value.
    /// </summary>
    [SerializeField]
    private int _worldNum = -1;

    private MyStack<AbstractStageButton> normal_buttonPool;

    private MyStack<AbstractStageButton> normal_lockButtonPool;

    private MyStack<AbstractStageButton> challenge_buttonPool;

    private MyStack<AbstractStageButton> challenge_lockButtonPool;

    private MyStack<AbstractStageButton> boss_buttonPool;

    private MyStack<AbstractStageButton> boss_lockButtonPool;

    private Transform _poolRootTr;

    private Transform _buttonListTr;

    private AbstractStageButton[] buttons;

    private Vector3[] buttonPositions;

    protected StageListView BaseView { get { return _baseview; } }

    /// <summary>
    /// An unlisted stage type asserts and falls back to the normal entry; the three lookups below
    /// follow the same pattern.
    /// </summary>
    GameObject GetButtonPrefab(StageType t)
    {
      switch(t) {
        case StageType.Normal:
          return normal_buttonPrefab;
        case StageType.Challenge:
          return challenge_buttonPrefab;
        case StageType.Boss:
          return boss_buttonPrefab;
      }

      Debug.Assert(false, "do not reach");
      return normal_buttonPrefab;
    }

    GameObject GetLockButtonPrefab(StageType t)
    {
      switch(t) {
        case StageType.Normal:
          return normal_lockButtonPrefab;
        case StageType.Challenge:
          return challenge_lockButtonPrefab;
        case StageType.Boss:
          return boss_lockButtonPrefab;
      }

      Debug.Assert(false, "do not reach");
      return normal_lockButtonPrefab;
    }

    protected ButtonPositionMatrix PositionMatrix { get { return _positionMatrix; } }

    MyStack<AbstractStageButton> GetButtonPool(StageType t)
    {
      switch(t) {
        case StageType.Normal:
          return normal_buttonPool;
        case StageType.Challenge:
          return challenge_buttonPool;
        case StageType.Boss:
          return boss_buttonPool;
      }

      Debug.Assert(false, "do not reach");
      return normal_buttonPool;
    }

    MyStack<AbstractStageButton> GetLockButtonPool(StageType t)
    {
      switch(t) {
        case StageType.Normal:
          return normal_lockButtonPool;
        case StageType.Challenge:
          return challenge_lockButtonPool;
        case StageType.Boss:
          return boss_lockButtonPool;
      }

      Debug.Assert(false, "do not reach");
      return normal_lockButtonPool;
    }

    /// <summary>
    /// Resolved on first use: an existing child named Children is reused, otherwise a new child
    /// with unit scale is created.
    /// </summary>
    Transform PoolRootTr {
      get {
        if (_poolRootTr == null) {
          var tr = transform.Find("Children");
          if (tr) {
            _poolRootTr = tr;
          }
          else {
            GameObject root = new GameObject();
            root.SetParent(gameObject);
            root.name = "ButtonPoolRoot";
            root.transform.localScale = Vector3.one;
            _poolRootTr = root.transform;
          }
        }
        return _poolRootTr;
      }
    }

    /// <summary>
    /// Created on first access as a child with unit scale.
    /// </summary>
    Transform ButtonListTr {
      get {
        if (_buttonListTr == null) {
          GameObject go = new GameObject();
          go.SetParent(gameObject);
          go.name = "ButtonList";
          go.transform.localScale = Vector3.one;
          _buttonListTr = go.transform;
        }
        return _buttonListTr;
      }
    }

    public IEnumerator BeginInitialize()
    {
      _baseview = gameObject.MustGetComponent<StageListView>();
      Debug.Assert(_baseview != null);

      Debug.Assert(normal_buttonPrefab != null);
      Debug.Assert(normal_lockButtonPrefab != null);
      Debug.Assert(challenge_buttonPrefab != null);
      Debug.Assert(challenge_lockButtonPrefab != null);
      Debug.Assert(boss_buttonPrefab != null);
      Debug.Assert(boss_lockButtonPrefab != null);
      Debug.Assert(_positionMatrix != null);

      // The yields between steps put each stack's instantiation in its own frame.
      yield return null;

      var table = StageMappingTable.Normal.PreloadedConfigTable;

      buttonPositions = PositionMatrix.GetWorldPositions();
      // One slot per matrix position; the WorldNum setter fills exactly this many slots.
      this.buttons = new AbstractStageButton[this.buttonPositions.Length];


      yield return null;

      normal_buttonPool = CreateButtonPool(GetButtonPrefab(StageType.Normal));

      yield return null;

      normal_lockButtonPool = CreateButtonPool(GetLockButtonPrefab(StageType.Normal));

      yield return null;

      challenge_buttonPool = CreateButtonPool(GetButtonPrefab(StageType.Challenge));

      yield return null;

      challenge_lockButtonPool = CreateButtonPool(GetLockButtonPrefab(StageType.Challenge));

      yield return null;

      boss_buttonPool = CreateButtonPool(GetButtonPrefab(StageType.Boss));
     
      yield return null;

      boss_lockButtonPool = CreateButtonPool(GetLockButtonPrefab(StageType.Boss));
     
      yield return null;
    }

    MyStack<AbstractStageButton> CreateButtonPool(GameObject prefab)
    {
      var pool = new MyStack<AbstractStageButton>(poolSize);
      for (var i = 0; i < poolSize; i++) {
        var obj = (GameObject)Instantiate(prefab);
        // Names are one-based, e.g. with poolSize 10 the copies end in _1 through _10.
        obj.name = string.Format("{0}_{1}", prefab.name, (i+1));
        obj.SetParent(PoolRootTr);
        obj.SetActive(false);
        var btn = obj.GetComponent<AbstractStageButton>();
        pool.Push(btn);
      }
      return pool;
    }

    protected AbstractStageButton SpawnLockButton(StageType t)
    {
      MyStack<AbstractStageButton> pool = GetLockButtonPool(t);
      Debug.Assert(pool.Count > 0, "empty lock button pool");
      var btn = pool.Pop();
      btn.gameObject.SetActive(true);
      // Spawned buttons move under the position matrix; SetAsNormalButton sets their world
      // position afterwards.
      btn.SetParent(_positionMatrix.transform);
      btn.transform.localScale = Vector3.one;
      return btn;
    }

    protected AbstractStageButton SpawnAvailableButton(StageType t)
    {
      MyStack<AbstractStageButton> pool = GetButtonPool(t);
      Debug.Assert(pool.Count > 0, "empty available button pool");
      var btn = pool.Pop();
      btn.gameObject.SetActive(true);
      btn.SetParent(_positionMatrix.transform);
      btn.transform.localScale = Vector3.one;
      return btn;
    }


    /// <summary>
    /// The stack is chosen by looking up the button's key in the stage mapping table, so the key
    /// must be set and listed there.
    /// </summary>
    protected void PushAvailableButton(AbstractStageButton btn)
    {
      string keyname = btn.Key.ToString();
      var config = StageMappingTable.Normal.GetPreloadedConfig(keyname);
      MyStack<AbstractStageButton> pool = GetButtonPool(config.stage);
      PushButtonToPool(btn, pool);
    }

    protected void PushLockButton(AbstractStageButton btn)
    {
      string keyname = btn.Key.ToString();
      var config = StageMappingTable.Normal.GetPreloadedConfig(keyname);
      MyStack<AbstractStageButton> pool = GetLockButtonPool(config.stage);
      PushButtonToPool(btn, pool);
    }

    void PushButtonToPool(AbstractStageButton btn, MyStack<AbstractStageButton> pool)
    {
      // Undoes a spawn: back under the pool root, unit scale, inactive, then on top of the stack
      // for the next pop.
      btn.SetParent(PoolRootTr);
      btn.transform.localScale = Vector3.one;
      btn.gameObject.SetActive(false);
      pool.Push(btn);
    }

    /// <summary>
    /// The setter also renames the object and builds every slot, so it needs the buttons array and
    /// the stacks that BeginInitialize creates.
    /// </summary>
    public int WorldNum {
      get { return _worldNum; }
      set { 
        Debug.Assert(_worldNum == -1, "이렇게하면 한번만 설정해도 되겠지?");
        Debug.Assert(value > 0);

        _worldNum = value;
        name = string.Format("StageListView_WorldNum={0}", value);
        for (int i = 0; i < buttons.Length; i++) {
          SetAsNormalButton(i);
        }
      }
    }

    void AttachStageButtonHandler(AbstractStageButton stageButton, int buttonIdx)
    {
      var btn = stageButton.GetComponent<Button>();
      // The lambda captures the slot index, so each click reports the slot this button was placed
      // in.
      btn.onClick.AddListener(() => {
        OnNormalStageClicked(stageButton, buttonIdx);
      });
    }

    void SetAsNormalButton(int buttonIdx)
    {
      var Model = HistoryDatabase.Instance.Model;
      // Zero-based world index for the key, e.g. WorldNum 3 gives 2; buttonIdx serves as the
      // zero-based stage index.
      var worldNum = WorldNum - 1;
      var skey = new StageKey(StageKey.Category.WorldStage, worldNum, buttonIdx);
      var keySet = StageKeyList.WorldStage;
      // A slot past the world's listed stages has no config: it takes a normal button and is hidden below.
      var configModel = keySet.Contains(skey) ? StageMappingTable.Normal.GetPreloadedConfig(skey.ToString()) : new ConfigModel();

      // IsUnlocked is read only after UpdatePlayHistory, so the open button is spawned first to
      // learn the lock state.
      var btn = SpawnAvailableButton(configModel.stage);
      btn.Key = skey;
      btn.UpdatePlayHistory();

      if (!btn.IsUnlocked) {
        // A locked slot sends the open button back to its stack and takes a locked button of the
        // same type; locked buttons get no click handler.
        PushButtonToPool(btn, GetButtonPool(configModel.stage));
        btn = SpawnLockButton(configModel.stage);
        btn.Key = skey;
      }
      else {
        AttachStageButtonHandler(btn, buttonIdx);
      }

      // Slots whose key is not in the world stage list stay in buttons but are inactive.
      if (keySet.Contains(skey)) {
        btn.gameObject.SetActive(true);
      }
      else {
        btn.gameObject.SetActive(false);
      }

      var pos = buttonPositions[buttonIdx];
      this.buttons[buttonIdx] = btn;
      btn.transform.position = pos;
    }

    public void OnNormalStageClicked(AbstractStageButton button, int stageIdx)
    {
      // Turns the zero-based slot into a one-based stage number, e.g. slot 0 is stage 1.
      var stageNum = stageIdx + 1;

      BaseView.OnWorldStageClicked(button, WorldNum, stageNum);
    }
  }
}
