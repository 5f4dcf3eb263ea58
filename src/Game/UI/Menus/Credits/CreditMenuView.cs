/*
 * Turns the credits text into a column of rows under content and scrolls that column while the
 * panel is shown. Initialize scans the text, makes a fresh row for each recognised line and stacks
 * the rows' objects downward, adding up their heights into totalHeight. OnShow puts the column
 * back at its start and starts the scroll coroutine. The coroutine raises the column until it has
 * risen by totalHeight, then snaps it back. OnHide stops the coroutine. The back handler
 * re-enables the root button before the base handling runs.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.UI;
using Assets.Game.UI.Menus.Root;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus.Credits
{
    /// <summary>
    /// The credits panel of the root menu. The credits text is parsed into rows once, on
    /// Initialize; while the panel is shown the rows scroll up and start again from the bottom
    /// after the last one.
    /// </summary>
    public class CreditMenuView : BaseSubPanel<RootMenuButtonType>
    {
        [SerializeField] TextAsset creditText;
        [SerializeField] CreditSettings settings = new CreditSettings();
        [SerializeField] Transform content;
        [SerializeField] Button backButton;
        [SerializeField] float scrollSpeed = 0.1f;

        /// <summary>
        /// Prototypes only: FindSkeleton picks one by RowType and its CreateSkeleton gives a new
        /// row, so parsed values never land on these shared instances.
        /// </summary>
        static readonly IRow[] skeletons =
        {
            new TitleRow(), new NameRow(), new PlainTextRow(), new ImageRow(), new NewLineRow(),
        };

        readonly List<IRow> rows = new List<IRow>();
        float totalHeight;
        Vector3 contentStartPos;
        Coroutine scrollCoroutine;

        protected override Vector3 BackButtonPosition
        {
            // Without a wired back button the panel's own position is used.
            get { return backButton != null ? backButton.transform.position : transform.position; }
        }

        public override void Initialize(UIManager uimgr, MenuManager mgr
            , SubPanelGroup<RootMenuButtonType> group, RootMenuButtonType menuType)
        {
            base.Initialize(uimgr, mgr, group, menuType);

            if (backButton != null)
            {
                backButton.onClick.AddListener(delegate () { OnBackButtonPressed(); });
            }

            // With no content set, the rows are built under the panel itself and the panel's own
            // transform scrolls.
            if (content == null)
            {
                content = transform;
            }
            // Captured before any row exists; OnShow and the scroll loop use this as the top
            // position.
            contentStartPos = content.localPosition;

            // Without a text asset no rows are built and totalHeight stays 0, so the scroll loop
            // snaps the column back on every frame and it stays still.
            if (creditText != null)
            {
                Parse(creditText.text);
                BuildGuiObjects();
            }
        }

        void Parse(string text)
        {
            var scanner = new Scanner(text);
            while (scanner.MoveNext())
            {
                RowType type;
                // A keyword that is no RowType name (matched case-insensitively) is logged with
                // its line number and skipped; the other lines still load.
                if (!scanner.TryGetRowType(out type))
                {
                    Debug.LogWarningFormat("credits line {0}: unknown row '{1}'", scanner.LineNumber, scanner.Keyword);
                    continue;
                }

                var row = FindSkeleton(type).CreateSkeleton();
                row.Parse(scanner);
                rows.Add(row);
            }
        }

        static IRow FindSkeleton(RowType type)
        {
            foreach (var skeleton in skeletons)
            {
                if (skeleton.RowType == type) return skeleton;
            }
            return null;
        }

        void BuildGuiObjects()
        {
            // y is the height of the rows placed so far, so each row is placed at -y. With a title
            // (0.12) then a name (0.08), the title sits at 0, the name at -0.12, and totalHeight
            // is 0.20.
            float y = 0f;
            foreach (var row in rows)
            {
                y += row.CreateGuiObject(content.gameObject, settings, y);
            }
            totalHeight = y;
        }

        protected override void OnShow()
        {
            // Each showing starts from the top, not where the last one stopped.
            content.localPosition = contentStartPos;
            scrollCoroutine = StartCoroutine(BeginScroll());

            var button = MenuMgr.root.GetButton(MenuType);
            if (button != null) button.PlaySelectAnim();
        }

        protected override void OnHide()
        {
            if (scrollCoroutine != null)
            {
                // Stopped here, so no scrolling goes on while hidden and OnShow starts only one
                // loop.
                StopCoroutine(scrollCoroutine);
                scrollCoroutine = null;
            }

            var button = MenuMgr.root.GetButton(MenuType);
            if (button != null) button.StopSelectAnim();
        }

        IEnumerator BeginScroll()
        {
            while (true)
            {
                var pos = content.localPosition;
                // scrollSpeed is in local units per second. At 0.1 with totalHeight 0.20, the
                // column restarts after about two seconds.
                pos.y += scrollSpeed * Time.deltaTime;
                if (pos.y - contentStartPos.y > totalHeight)
                {
                    pos.y = contentStartPos.y;
                }
                content.localPosition = pos;
                yield return null;
            }
        }

        /// <summary>
        /// Re-enables the root Credit button before leaving, as the option panel does for its own.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            var button = MenuMgr.root.GetButton(RootMenuButtonType.Credit);
            if (button != null) button.Button.enabled = true;

            return base.OnBackButtonPressed();
        }
    }
}
