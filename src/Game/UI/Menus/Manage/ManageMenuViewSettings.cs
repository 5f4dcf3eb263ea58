/*
 * A serializable set of display values for the manage menu: upgrade font colors, spell sprites for
 * each state, attack type configs, troop stat limits, interpolation ratios and info icons. It
 * holds data only and has no methods.
 */
using UnityEngine;
using Assets.QuaneRio;
using Assets.QuaneRio.Utils;
using Assets.Game.UI.Menus.Manage.FieldRows;

namespace Assets.Game.UI.Menus.Manage
{
    [System.Serializable]
    public class ManageMenuViewSettings
    {
        public Color32 upgradeButton_Active_FontColor;
        public Color32 upgradeButton_Inactive_FontColor;

        /// <summary>
        /// The defaults are converted from hex RGB integer literals by HexConverter.
        /// </summary>
        public Color32 towerUpgradeFontColor = HexConverter.HexToColor(0x44C2AD);
        public Color32 troopUpgradeFontColor = HexConverter.HexToColor(0xFA98AF);
        public Color32 spellUpgradeFontColor = HexConverter.HexToColor(0xFAC898);

        /// <summary>
        /// Each of the six spells has three sprites: active, inactive and locked.
        /// </summary>
        public Sprite spell01_active;
        public Sprite spell01_inactive;
        public Sprite spell01_locked;
        public Sprite spell02_active;
        public Sprite spell02_inactive;
        public Sprite spell02_locked;
        public Sprite spell03_active;
        public Sprite spell03_inactive;
        public Sprite spell03_locked;
        public Sprite spell04_active;
        public Sprite spell04_inactive;
        public Sprite spell04_locked;
        public Sprite spell05_active;
        public Sprite spell05_inactive;
        public Sprite spell05_locked;
        public Sprite spell06_active;
        public Sprite spell06_inactive;
        public Sprite spell06_locked;

        /// <summary>
        /// Each config is created at construction, so the fields are not null when the class is
        /// built with new.
        /// </summary>
        public AttackTypeFieldRow.Config attackType_melee = new AttackTypeFieldRow.Config();
        public AttackTypeFieldRow.Config attackType_longRange = new AttackTypeFieldRow.Config();
        public AttackTypeFieldRow.Config attackType_veryLongRange = new AttackTypeFieldRow.Config();
        public AttackTypeFieldRow.Config attackType_rangeSplash = new AttackTypeFieldRow.Config();
        public AttackTypeFieldRow.Config attackType_meleeSplash = new AttackTypeFieldRow.Config();

        public int Spell_MaxEffectRadius;
        
        /// <summary>
        /// The troop limits come in max and min pairs for health, attack speed and attack damage.
        /// </summary>
        public int Troop_MaxHealth;
        public int Troop_MaxAttackSpeed;
        public int Troop_MaxAttackDamage;
        public int Troop_MinHealth;
        public int Troop_MinAttackSpeed;
        public int Troop_MinAttackDamage;

        public float AttackDamage_Interpolation_Ratio;
        public float AttackSpeed_Interpolation_Ratio;

        /// <summary>
        /// There is one tower icon, six numbered unit icons and one spell icon.
        /// </summary>
        public Sprite info_icon_tower;
        public Sprite info_icon_unit01;
        public Sprite info_icon_unit02;
        public Sprite info_icon_unit03;
        public Sprite info_icon_unit04;
        public Sprite info_icon_unit05;
        public Sprite info_icon_unit06;
        public Sprite info_icon_spell;
    }
}
