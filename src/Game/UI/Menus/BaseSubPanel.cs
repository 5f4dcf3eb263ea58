/*
 * Runs the show and hide sequence shared by modeless sub-panels keyed by a value of T. Initialize
 * must run first: it stores the managers and the group, and wraps this object's Animator in the
 * binder that both coroutines wait on. BeginShow activates the object, registers it above the menu
 * stack, calls OnShow and marks its type as selected in the group. BeginHide reverses these steps
 * and deactivates the object only after the close delay and any animator transition.
 */
namespace Assets.Game.UI.Menus
{
  using System.Collections;
  using UnityEngine;
  using UnityEngine.UI;

  using QuaneRio.UI;
  using QuaneRio;
  using QuaneRio.Utils;

  using Game.Sounds;

  /// <summary>
  /// Every enum satisfies the T constraints; hiding writes default(T) into the group.
  /// </summary>
  public abstract class BaseSubPanel<T> : AbstractModalessPanel 
    where T: struct, System.IComparable, System.IFormattable, System.IConvertible
  {

    private MenuManager _mgr;
    private AnimatorBinder _animatorBinder;
    private SubPanelGroup<T> _panelGroup;

    [SerializeField]
    private float popupOpenDelay = 0.1f;

    [SerializeField]
    private float popupCloseDelay = 0.1f;

    [SerializeField]
    private T _menuType;

    protected MenuManager MenuMgr { get { return _mgr; } }

    protected AnimatorBinder AnimatorBinder { get { return _animatorBinder; } }

    public SubPanelGroup<T> PanelGroup { get { return _panelGroup; } }

    AudioClip PopupOpenClip { 
      get {
        return AudioClipRegistry.Instance.UI.pop_2d;
      }
    }

    AudioClip PopupCloseClip {
      get {
        // Null makes BeginHide skip the close sound.
        return null;
      }
    }

    public T MenuType { get { return _menuType; } }

    public virtual void Initialize(UIManager uimgr, MenuManager mgr
          , SubPanelGroup<T> group, T menuType)
    {
      _mgr = mgr;
      _panelGroup = group;
      SetUIManager(uimgr);
      // SubPanelGroup.Initialize passes the panel's own MenuType, so on that path the serialized
      // value is unchanged.
      _menuType = menuType;

      var animator = GetComponent<Animator>();
      _animatorBinder = new AnimatorBinder(animator);
    }

    public override bool OnBackButtonPressed()
    {
      // The sound plays at once, while the hide runs over later frames on this object.
      StartCoroutine(BeginHide());
      SFXServiceLocator.GetService().Play_BackButton(BackButtonPosition);
      return true;
    }

    public IEnumerator BeginShow()
    {
      gameObject.SetActive(true);
      // One above the stack count, e.g. with 2 entries on the stack the panel registers at
      // priority 3.
      int priority = MenuMgr.StackCount + 1;
      UIMgr.AddModaless(this, priority);
      OnShow();

      PanelGroup.SelectedType = MenuType;

      yield return null;

      yield return new WaitForSeconds(popupOpenDelay);
      var soundpos = MenuMgr.root.OptionButtonTransform.position;
      AudioClip clip = PopupOpenClip;
      if (clip != null) {
        SFXServiceLocator.GetService().PlayUI(clip, soundpos);
      }

      if (!AnimatorBinder.IsBlank) {
        yield return new WaitForAnimTransition(AnimatorBinder);
      }
    }

    public IEnumerator BeginHide()
    {
      OnHide();
      UIMgr.RemoveModaless(this);

      // Resets to the zero value of T, not to the previous selection.
      PanelGroup.SelectedType = default(T);

      yield return null;

      yield return new WaitForSeconds(popupCloseDelay);
      var soundpos = MenuMgr.root.OptionButtonTransform.position;
      AudioClip clip = PopupCloseClip;
      if (clip != null) {
        SFXServiceLocator.GetService().PlayUI(clip, soundpos);
      }

      if (!AnimatorBinder.IsBlank) {
        yield return new WaitForAnimTransition(AnimatorBinder);
      }

      // Deactivation comes last: a coroutine started on this panel, as OnBackButtonPressed does,
      // would stop if the object were deactivated earlier.
      gameObject.SetActive(false);
		}

    protected abstract void OnShow();

    protected abstract void OnHide();

    protected abstract Vector3 BackButtonPosition { get; }
  }
}
