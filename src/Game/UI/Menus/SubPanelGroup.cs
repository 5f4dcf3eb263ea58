/*
 * Holds one sub-panel slot per value of enum T and the selected value, which BaseSubPanel writes
 * on show and hide. Initialize skips empty slots and passes each panel the managers, the given
 * group and the panel's own MenuType.
 */
namespace Assets.Game.UI.Menus
{
  using UnityEngine;
  using Assets.QuaneRio.UI;
  using QuaneRio;

  [System.Serializable]
  public class SubPanelGroup<T> where T: struct, System.IComparable, System.IFormattable, System.IConvertible
  {
    [SerializeField]
    private BaseSubPanel<T>[] panels = new BaseSubPanel<T>[EnumExtensions<T>.TotalCount];

    private T _selected;

    public void SetPanel(int idx, BaseSubPanel<T> panel)
    {
      panels[idx] = panel;
    }

    public BaseSubPanel<T> GetPanel(int idx)
    {
      return panels[idx];
    }

    public T SelectedType { 
      get { return _selected; } 
      set { _selected = value; }
    }

    public void Initialize(UIManager uimgr, MenuManager mgr, SubPanelGroup<T> group) {
      foreach (var panel in panels) {
        if (panel == null) {
          continue;
        }

        panel.Initialize(uimgr, mgr, group, panel.MenuType);
      }
    }

    private class TExtensions : EnumExtensions<T>
    {
    }
  }
}
