/*
 * Copies layout and Text/Image styling from one UI hierarchy onto another by matching
 * RectTransforms by name. For each target transform, Copy scans the source transforms for one with
 * the same name whose parent names also match, or whose parents are both the roots. It snapshots
 * that source with Clone into a UICopyData and writes the snapshot onto the target with
 * SetDataFrom. A matched source is temporarily renamed with a "^index" suffix so that duplicate
 * names pair with distinct sources. All names are restored at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Assets.QuaneRio.Utils
{
    public static class UIDataCopier
    {
        public static void Copy(GameObject from, GameObject to)
        {
            List<RectTransform> from_transformlist = new List<RectTransform>();
            // Includes inactive objects. GetComponentsInChildren lists the object's own component
            // first, so index 0 in each list is the root.
            from_transformlist.AddRange(from.GetComponentsInChildren<RectTransform>(true));

            List<RectTransform> to_transformlist = new List<RectTransform>();
            to_transformlist.AddRange(to.GetComponentsInChildren<RectTransform>(true));

            for (int i = 0; i < to_transformlist.Count; ++i)
            {
                string name = to_transformlist[i].name;

                // Both flags are reset for each target; the inner loop breaks on the first match.
                bool nameMatched = false;
                bool changeFromName = false;

                for (int j = 0; j < from_transformlist.Count; j++)
                {
                    if (name == from_transformlist[j].name)
                    {
                        // The parent-name match is tried first. Only when parent names differ are
                        // direct children of the two roots matched by name alone, and those
                        // sources are not renamed.
                        if (to_transformlist[i].parent && from_transformlist[j].parent &&
                            to_transformlist[i].parent.name == from_transformlist[j].parent.name)
                        {
                            nameMatched = true;
                            changeFromName = true;
                        }
						else if (to_transformlist[i].parent == to_transformlist[0] && from_transformlist[j].parent == from_transformlist[0])
						{
							nameMatched = true;
						}
                    }

                    // The two roots are always paired, whatever their names.
                    if (i == 0 && j == 0)
                    {
                        nameMatched = true;
                    }

                    if (nameMatched)
                    {
                        var transform_from = Clone(from_transformlist[j]);

                        SetDataFrom(to_transformlist[i],transform_from);

                        if (changeFromName)
                        {
                            // For example, with source "Label" under "Item" at indices 3 and 7,
                            // the first target Item/Label takes index 3, which becomes "Label^3".
                            // The next target Item/Label then pairs with index 7.
                            from_transformlist[j].name += string.Format("^{0}", j);
                        }
                        break;
                    }
                }
            }

            // revert name
            for (int i = 0; i < from_transformlist.Count; ++i)
            {
                // Runs only after every target is processed, so renamed sources stay out of later
                // matches. Remove drops everything from the '^' on.
                int index = from_transformlist[i].name.LastIndexOf('^');
                if (index >= 0)
                {
                    from_transformlist[i].name = from_transformlist[i].name.Remove(index);
                }
            }
        }

        /// <summary>
        /// Later assignments overwrite earlier ones for the same quantity; for example,
        /// localPosition replaces the world position just set.
        /// </summary>
        public static void SetDataFrom(this RectTransform transform, UICopyData td)
        {
            transform.position = td.position;
            transform.localPosition = td.localPosition;

            transform.anchoredPosition = td.anchoredPosition;
            transform.anchoredPosition3D = td.anchoredPosition3D;

            transform.rotation = td.rotation;
            transform.localRotation = td.localRotation;
            transform.localScale = td.localScale;

            transform.sizeDelta = td.sizeDelta;

            transform.anchorMin = td.anchorMin;
            transform.anchorMax = td.anchorMax;

            transform.pivot = td.pivot;

            // Styling is copied only when the target has a Text and the source had one. The
            // displayed string itself is not copied.
            Text t = transform.GetComponent<Text>();
            if (t && td.text != null)
            {
                t.font = td.text.font;
                t.lineSpacing = td.text.lineSpacing;
                t.supportRichText = td.text.supportRichText;
                t.fontStyle = td.text.fontStyle;
                t.fontSize = td.text.fontSize;
                t.verticalOverflow = td.text.verticalOverflow;
                t.horizontalOverflow = td.text.horizontalOverflow;
                t.resizeTextForBestFit = td.text.resizeTextForBestFit;
                t.resizeTextMinSize = td.text.resizeTextMinSize;
                t.resizeTextMaxSize = td.text.resizeTextMaxSize;
                t.alignment = td.text.alignment;
                t.color = td.text.color;
            }

            Image image = transform.GetComponent<Image>();
            // Only color, preserveAspect and type are copied; the sprite is not.
            if (image && td.image != null)
            {
                image.color = td.image.color;
                image.preserveAspect = td.image.preserveAspect;
                image.type = td.image.type;
            }
        }

        /// <summary>
        /// Position and size values are copied into the snapshot. text and image hold references to
        /// the live source components, so SetDataFrom reads their values as they are at that
        /// moment.
        /// </summary>
        public static UICopyData Clone(this RectTransform transform)
        {
            UICopyData transform_to = new UICopyData
            {
                position = transform.position,
                localPosition = transform.localPosition,
                anchoredPosition = transform.anchoredPosition,
                anchoredPosition3D = transform.anchoredPosition3D,
                anchorMin = transform.anchorMin,
                anchorMax = transform.anchorMax,
                pivot = transform.pivot,
                rotation = transform.rotation,
                localRotation = transform.localRotation,
                localScale = transform.localScale,
                sizeDelta = transform.sizeDelta,
                text = transform.GetComponent<Text>(),
                image = transform.GetComponent<Image>()
            };

            return transform_to;
        }
    }
}
