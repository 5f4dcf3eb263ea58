/*
 * Keeps an ordered list of world pages with a current index and switches pages on prev and next
 * clicks. The constructor puts every page under the menu view at its origin and hooks each page's
 * prev, next and close buttons. It then sets which arrows are interactable, along with their
 * alpha. A click plays a sound and runs the disappear animation on the current page's stage
 * buttons. After half a second it swaps the active page, then moves the index.
 */
namespace Assets.Game.UI.Menus.StageSelect
{
  using System.Collections;
  using UnityEngine;
  using UnityEngine.UI;

  using QuaneRio.Extensions;
  using Game.Players;
  using Game.Sounds;
  using Game.Stages;

  [System.Serializable]
  public class ViewList
  {
    [SerializeField]
    private StageListView[] nodes;
    [SerializeField]
    private int idx;

    [SerializeField]
    private int defaultIdx;

    private StageSelectMenuView parent;

    public ViewList(StageSelectMenuView parent, StageListView[] nodes, int defaultIdx)
    {
      this.parent = parent;
      this.nodes = nodes;
      this.defaultIdx = defaultIdx;
      this.idx = defaultIdx;

      foreach (var v in nodes) {
        v.transform.SetParent(parent.transform);
        v.transform.localPosition = Vector3.zero;

        Debug.Assert(v.PrevButton != null);
        Debug.Assert(v.NextButton != null);
        v.PrevButton.onClick.AddListener(() => {
          v.StartCoroutine(this.OnWorldPrevClicked(v.PrevButton.transform));
        });
        v.NextButton.onClick.AddListener(() => {
          v.StartCoroutine(this.OnWorldNextClicked(v.NextButton.transform));
        });
        v.CloseButton.onClick.AddListener(parent.OnCloseButton);
      }

      SetPrevNextButtons();
    }

    public StageListView[] Nodes { get { return nodes; } }

    public bool HasNext { get { return idx < nodes.Length-1; } }

    public bool HasPrev { get { return idx > 0; } }

    public StageListView DefaultView { 
      get {
        return nodes[defaultIdx];
      }
    }

    private void SetPrevNextButtons()
    {
      // A single page disables both arrows; a longer list disables prev on the first page and next
      // on the last.
      if (nodes.Length <= 1) {
        SetPrevNextButtons_OnePage();
      }
      else {
        SetPrevNextButtons_List();
      }

      foreach (var n in nodes) {
        UpdateButtonAlphaValue(n.PrevButton);
        UpdateButtonAlphaValue(n.NextButton);
      }
    }

    void SetPrevNextButtons_OnePage()
    {
      foreach (var node in nodes) {
        node.PrevButton.interactable = false;
        node.NextButton.interactable = false;
      }
    }

    void SetPrevNextButtons_List()
    {
      for (var i = 0; i < nodes.Length; i++) {
        var node = nodes[i];

        node.PrevButton.interactable = true;
        node.NextButton.interactable = true;

        if (i == 0) {
          node.PrevButton.interactable = false;
        }
        else if (i == nodes.Length - 1) {
          node.NextButton.interactable = false;
        }
      }
    }

    void UpdateButtonAlphaValue(Button b)
    {
      var alpha = 1f;
      if (!b.interactable) {
        // Non-interactable arrows are drawn at 20% opacity, others fully opaque; only the alpha of
        // the Image colour changes.
        alpha = 0.2f;
      }
  
      var img = b.GetComponent<Image>();
      var col = img.color;
      col.a = alpha;
      img.color = col;
    }

    public void DisableNodes()
    {
      foreach (var node in nodes) {
        node.gameObject.SetActive(false);
      }
    }

#region Move

    public bool MoveNext()
    {
      if (HasNext) {
        ++idx;
        return true;
      }
      return false;
    }

    public bool MovePrev()
    {
      if (HasPrev) {
        --idx;
        return true;
      }
      return false;
    }


    public StageListView Curr { get { return nodes[idx]; } }

    public StageListView Next { 
      get {
        // At the end this returns the last page rather than failing, e.g. with 3 pages and idx 2
        // it returns nodes[2].
        return HasNext ? nodes[idx+1] : nodes[nodes.Length-1];
      }
    }

    public StageListView Prev {
      get {
        return HasPrev ? nodes[idx-1] : nodes[0];
      }
    }

    IEnumerator DisappearAllStageButtons()
    {
      var stageButtons = Curr.GetComponentsInChildren<AbstractStageButton>();
      foreach (var btn in stageButtons) {
        btn.StartCoroutine(btn.ShowDisapearAnim());
      }

      yield return new WaitForSeconds(0.5f);
    }

    public IEnumerator OnWorldPrevClicked(Transform tr)
    {
      // On the first page the click does nothing, not even the sound.
      if (!HasPrev) {
        yield break;
      }

      SFXServiceLocator.GetService().Play_OkButton(tr.position);

      yield return Curr.StartCoroutine(DisappearAllStageButtons());

      // Transit reads Prev from the old index before MovePrev changes it; swapping these lines
      // would show the wrong page.
      Transit(Curr, Prev);
      MovePrev();
    }

    public IEnumerator OnWorldNextClicked(Transform tr)
    {
      if (!HasNext) {
        yield break;
      }

      SFXServiceLocator.GetService().Play_OkButton(tr.position);

      yield return Curr.StartCoroutine(DisappearAllStageButtons());

      Transit(Curr, Next);
      MoveNext();
    }

    private void Transit(StageListView prev, StageListView curr)
    {
      prev.gameObject.SetActive(false);
      curr.gameObject.SetActive(true);
    }
#endregion

    /// <summary>
    /// Always the first page's arrow, whatever the current index.
    /// </summary>
    public Transform AnyPrevButtonTransform()
    {
      return nodes[0].PrevButton.transform;
    }
    public Transform AnyNextButtonTransform()
    {
      return nodes[0].NextButton.transform;
    }
  }
}
