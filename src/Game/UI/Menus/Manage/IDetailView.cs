/*
 * Declares a manage-menu detail view for one entity type. It is initialized with its parent view,
 * refreshes its upgrade or normal display for a level, updates the level up and down buttons from
 * the current level, and handles their clicks and hover.
 */
using UnityEngine;
using Assets.Game.Core;

namespace Assets.Game.UI.Menus.Manage
{
    interface IDetailView
    {
        void Initialize(ManageMenuView parent,EntityType entityType);

        void RefreshUpgradeView(int level);
        void RefreshNormalView(int level);

        // 레벨업이 가능한지 판정
        void UpdateLevelUpButton(int currLv);
        void UpdateLevelDownButton(int currLv);

        void OnLevelDownClicked(Transform tr);
        void OnLevelUpClicked(Transform tr);
        void OnLevelUpHoverEnter();
        void OnLevelUpHoverExit();


        EntityType EntityType { get; }
    }
}
