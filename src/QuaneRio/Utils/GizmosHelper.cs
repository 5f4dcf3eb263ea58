/*
 * Computes a prefab's RectTransform size in world units by scaling it with tr's x lossy scale,
 * taking any zero width or height from tr's own RectTransform instead.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    class GizmosHelper
    {
        public static Vector2 GetPrefabRect(GameObject prefab, Transform tr)
        {
            float scale = tr.lossyScale.x;

            // 뷰는 해상도가 1픽셀
            var viewRc = prefab.GetComponent<RectTransform>().rect;
            float reqWPixel = viewRc.width * scale;
            float reqHPixel = viewRc.height * scale;

            // 이건 받은 화면 Rect. 2d니까 kill-zone은 무시
            var reqRc = tr.GetComponent<RectTransform>().rect;

            // Example: a prefab of 0 by 100, a tr of 200 by 50 and a scale of 0.01 give (2, 1).
            if (reqWPixel == 0)
                reqWPixel = reqRc.width * scale;
            if (reqHPixel == 0)
                reqHPixel = reqRc.height * scale;


            return new Vector2(reqWPixel, reqHPixel);
        }
    }
}
