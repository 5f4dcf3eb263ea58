/*
 * Stage select sub-panel that keeps one StageListView page per world and shows the current one. At
 * the end of a frame after Start, it resolves one StageListViewHandler per world number,
 * initializes it and assigns its number. It then adds one more view resolved directly and wraps
 * all pages in a ViewList whose start page comes from the play history. Back re-enables the Play
 * Game root button before the base hide.
 */
namespace Assets.Game.UI.Menus.StageSelect
{
  using System.Collections;
  using UnityEngine;
  using UnityEngine.UI;
  using Zenject;

  using QuaneRio.UI;
  using QuaneRio;

  using Game.Players;
  using Game.Sounds;
  using Game.Stages;
  using Game.UI.Menus;
  using Game.UI.Menus.Root;
  using Game.Installers.Sounds;
  using Game.Util;

  public class StageSelectMenuView : BaseSubPanel<RootMenuButtonType>
	{
    [SerializeField]
    private ViewList normalViewList;

    DiContainer container;

    Coroutine initCoroutine;

    private ViewList CurrentViewList { get { return normalViewList; } }

    protected override Vector3 BackButtonPosition {
      get {
        return CurrentViewList.Curr.BackButtonPosition;
      }
    }

    [Inject]
    void Construct(DiContainer container, SoundEffectAssets ses)
    {
      this.container = container;
    }


    /// <summary>
    /// Gives 0 when the last cleared key equals world 1, stage 0. Otherwise it takes the world
    /// index of the key after the last cleared one, clamped at 0. It adds one when that index is
    /// positive and the next key equals the last cleared key.
    /// </summary>
    int FindLastWorldIndex()
    {
      var Model = HistoryDatabase.Instance.Model;
      var lastkey = Model.LastClearedWorldStageKey;

      if (lastkey == StageKey.FromWorldStageNum(1, 0)) {
        // 최초로 시작한 상태
        return 0;
      }

      var keys = StageKeyList.WorldStage;
      var nextkey = keys.GetNextKey(lastkey);
      int worldIdx = nextkey.WorldIndex;
      if (worldIdx < 0) {
        worldIdx = 0;
      }

      if (worldIdx > 0 && lastkey == nextkey) {
        ++worldIdx;
      }

      return worldIdx;
    }

    public void OnCloseButton()
    {
      OnBackButtonPressed();
    }

    public override bool OnBackButtonPressed()
    {
      var btn = MenuMgr.root.GetButton(RootMenuButtonType.PlayGame);
      btn.Button.enabled = true;
      return base.OnBackButtonPressed();
    }

    protected override void OnShow()
    {
      CurrentViewList.Curr.gameObject.SetActive(true);
      var anim = CurrentViewList.Curr.GetComponent<Animation>();
      if (anim) {
        anim.Play("StageListView_Open");
      }

      AnimatorBinder.SetTrigger("Show");
      MenuMgr.root.GetButton(MenuType).PlaySelectAnim();
    }

    protected override void OnHide()
    {
      AnimatorBinder.SetTrigger("Hide");
      MenuMgr.root.GetButton(MenuType).StopSelectAnim();
    }

    IEnumerator BeginDelayedInitialize()
    {
      yield return new WaitForEndOfFrame();
      yield return BeginInitialize();
    }

    IEnumerator BeginInitialize()
    {
      StageKey lastkey = StageKeyList.WorldStage.GetLastWorldStageKey();
      int lastWorldNum = lastkey.WorldNum;
      // One slot more than the handler loop fills; the last slot takes the separately resolved
      // view.
      var normalViews = new StageListView[lastWorldNum+1];

      for (int worldIdx = 0; worldIdx < lastWorldNum; ++worldIdx) {
        var handler = container.TryResolve<StageListViewHandler>();

        yield return handler.BeginInitialize();
        handler.WorldNum = worldIdx + 1;

        normalViews[worldIdx] = handler.GetComponent<StageListView>();

        yield return null;
      }

      normalViews[lastWorldNum] = container.TryResolve<StageListView>();
      yield return null;

      int lastWorldIdx = FindLastWorldIndex();
      normalViewList = new ViewList(this, normalViews, lastWorldIdx);
      // Every page starts inactive; OnShow activates the current one.
      normalViewList.DisableNodes();
    }

    private void Start()
    {
      var runner = CoroutineRunner.Instance;
      IEnumerator coroutine = BeginDelayedInitialize();
      // Runs on CoroutineRunner rather than this component, so deactivating this panel does not
      // stop it.
      initCoroutine = runner.StartCoroutine(coroutine);
    }
	}
}
