/*
 * Credit row kinds: each takes the value after its keyword when parsed and, when built, places an
 * object under the parent at -baseY. Each returns the height to add to baseY for the next row.
 */
using TMPro;
using UnityEngine;

namespace Assets.Game.UI.Menus.Credits
{
    /// <summary>
    /// A row showing one line of text with the prefab of its kind; the rows run down from the top,
    /// baseY being the height of the rows above.
    /// </summary>
    abstract class TextRow : IRow
    {
        public string Text { get; private set; }

        public abstract RowType RowType { get; }

        protected abstract GameObject GetPrefab(CreditSettings settings);
        protected abstract float GetHeight(CreditSettings settings);

        public abstract IRow CreateSkeleton();

        public void Parse(Scanner scanner)
        {
            Text = scanner.Value;
        }

        public float CreateGuiObject(GameObject parent, CreditSettings settings, float baseY)
        {
            var prefab = GetPrefab(settings);
            if (prefab != null)
            {
                // SetParent with false keeps the prefab's local layout, so the row sits at -baseY
                // in the parent's own space.
                var go = Object.Instantiate(prefab);
                go.transform.SetParent(parent.transform, false);
                go.transform.localPosition = new Vector3(0f, -baseY, 0f);

                // The search also finds labels on inactive children.
                var label = go.GetComponentInChildren<TextMeshPro>(true);
                if (label != null)
                {
                    label.text = Text;
                }
            }

            // The height is returned even when the prefab is missing, so a missing prefab still
            // leaves a gap.
            return GetHeight(settings);
        }
    }

    /// <summary>
    /// Each text kind only pairs its RowType with its own prefab and height from the settings.
    /// </summary>
    class TitleRow : TextRow
    {
        public override RowType RowType { get { return RowType.Title; } }
        public override IRow CreateSkeleton() { return new TitleRow(); }
        protected override GameObject GetPrefab(CreditSettings settings) { return settings.titlePrefab; }
        protected override float GetHeight(CreditSettings settings) { return settings.titleHeight; }
    }

    class NameRow : TextRow
    {
        public override RowType RowType { get { return RowType.Name; } }
        public override IRow CreateSkeleton() { return new NameRow(); }
        protected override GameObject GetPrefab(CreditSettings settings) { return settings.namePrefab; }
        protected override float GetHeight(CreditSettings settings) { return settings.nameHeight; }
    }

    class PlainTextRow : TextRow
    {
        public override RowType RowType { get { return RowType.Text; } }
        public override IRow CreateSkeleton() { return new PlainTextRow(); }
        protected override GameObject GetPrefab(CreditSettings settings) { return settings.textPrefab; }
        protected override float GetHeight(CreditSettings settings) { return settings.textHeight; }
    }

    /// <summary>
    /// Shows the image prefab named by the row.
    /// </summary>
    class ImageRow : IRow
    {
        public string ImageName { get; private set; }

        public RowType RowType { get { return RowType.Image; } }

        public IRow CreateSkeleton() { return new ImageRow(); }

        public void Parse(Scanner scanner)
        {
            // The whole rest of the line is the name, which must equal a prefab's name exactly.
            ImageName = scanner.Value;
        }

        public float CreateGuiObject(GameObject parent, CreditSettings settings, float baseY)
        {
            var prefab = settings.FindImagePrefab(ImageName);
            if (prefab == null)
            {
                Debug.LogWarningFormat("credit image not found : {0}", ImageName);
                // Returning 0 closes the gap, so the rows below move up, unlike a text row with a
                // missing prefab.
                return 0f;
            }

            var go = Object.Instantiate(prefab);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(0f, -baseY, 0f);
            return settings.imageHeight;
        }
    }

    /// <summary>
    /// An empty gap.
    /// </summary>
    class NewLineRow : IRow
    {
        public RowType RowType { get { return RowType.NewLine; } }

        public IRow CreateSkeleton() { return new NewLineRow(); }

        /// <summary>
        /// Anything after the keyword is ignored.
        /// </summary>
        public void Parse(Scanner scanner) { }

        public float CreateGuiObject(GameObject parent, CreditSettings settings, float baseY)
        {
            return settings.newLineHeight;
        }
    }
}
