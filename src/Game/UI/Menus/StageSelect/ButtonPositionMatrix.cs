/*
 * Computes a buttonRow by buttonCol grid of positions centred on this transform, with columns
 * offsetX apart and rows offsetY apart, in local or world space.
 */
namespace Assets.Game.UI.Menus.StageSelect
{
    using UnityEngine;

    class ButtonPositionMatrix : MonoBehaviour 
    {
        public GameObject prefab;
        public int buttonRow = 2;
        public int buttonCol = 5;
        public float offsetX = 120;
        public float offsetY = -110;

        private Vector3 MakeLocalPosition (int row, int col)
        {
            // Centres the grid: with 5 columns and offsetX 120, col 0 gives 120*(0-2) = -240 and
            // col 4 gives 240; with 2 rows and offsetY -110, row 0 gives 55 and row 1 gives -55,
            // so rows run downward.
            float offx = offsetX * (col - (buttonCol - 1) * 0.5f);
            float offy = offsetY * (row - (buttonRow - 1) * 0.5f);

            return new Vector3( offx, offy, 0 );
        }

        public Vector3 [] GetWorldPositions ()
        {
            var ret = GetLocalPositions();

            for (int i = 0; i < ret.Length; i++)
            {
                var localPos = ret[i];
                // TransformPoint applies this transform's position, rotation and scale.
                var worldPos = this.transform.TransformPoint(localPos);
                ret[i] = worldPos;
            }

            return ret;
        }

        /// <summary>
        /// Local position lists.
        /// </summary>
        public Vector3 [] GetLocalPositions ()
        {
            var ret = new Vector3 [buttonRow * buttonCol];

            for (int row = 0; row < buttonRow; row++)
            {
                for (int col = 0; col < buttonCol; col++)
                {
                    // Row-major order: with 5 columns, row 1 col 2 lands at index 7.
                    int index = row * buttonCol + col;
                    var pos = MakeLocalPosition(row, col);

                    ret[index] = pos;
                }
            }

            return ret;
        }
    }
}
