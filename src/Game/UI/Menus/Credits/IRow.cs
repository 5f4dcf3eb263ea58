/*
 * Declares a credits row that reports its type, parses itself from a scanner, creates a skeleton
 * of itself, and builds its GUI objects below a base height.
 */
using UnityEngine;

namespace Assets.Game.UI.Menus.Credits
{
    interface IRow
    {
        RowType RowType { get; }
        void Parse(Scanner scanner);
        IRow CreateSkeleton();

        // 높이 반환
        float CreateGuiObject(GameObject parent, CreditSettings settings, float baseY);

    }
}
