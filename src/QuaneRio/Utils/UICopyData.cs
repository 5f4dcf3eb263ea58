using UnityEngine;
using UnityEngine.UI;

namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// A snapshot of a RectTransform's layout, with its Text and Image (by reference), taken by
    /// UIDataCopier.Clone and written back by SetDataFrom.
    /// </summary>
    public class UICopyData
    {
        public Vector3 position;
        public Vector3 localPosition;
        public Vector2 anchoredPosition;
        public Vector3 anchoredPosition3D;
        public Quaternion rotation;
        public Quaternion localRotation;
        public Vector3 localScale;
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;
        public Text text;
        public Image image;
    }
}
