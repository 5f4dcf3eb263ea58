/*
 * Row that shows an attack type as an icon and a fixed-length bar instead of a number. Construct,
 * run by Zenject, builds a sprite config table indexed by the enum's integer value. Setting Value
 * picks the sprite from that table and sizes both bars to a fraction of barOriginWidth. Inspector
 * buttons set each type for preview, and the numeric SetValue is not supported.
 */
using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    public class AttackTypeFieldRow : AbstractFieldRow
    {
        [Serializable]
        public class Config
        {
            public Sprite sprite;
        }

        [SerializeField]
        private AttackType _attackType;
        /// <summary>
        /// Sized by TotalCount and indexed by (int)AttackType. Only Construct fills it, so Value
        /// must not be set before injection.
        /// </summary>
        private Config[] _configs;

        public AttackType Value
        {
            get { return this._attackType; }

            set
            {
                this._attackType = value;

                // A value outside the table throws, and a slot Construct left empty yields a null
                // config.
                var config = this._configs[(int)value];
                this.image.sprite = config.sprite;


                // A type not listed leaves val at 0, which collapses both bars. With
                // barOriginWidth 200, LongRange gives 160 and Melee gives 20.
                float val = 0f;
                switch (this._attackType)
                {
                    case AttackType.Melee: // 0.1
                        val = 0.1f * barOriginWidth;
                        break;

                    case AttackType.LongRange: // 0.8
                        val = 0.8f * barOriginWidth;
                        break;

                    case AttackType.VeryLongRange: // 1
                        val = 1f * barOriginWidth;
                        break;

                    case AttackType.MeleeSplash: // 0.1
                        val = 0.1f * barOriginWidth;
                        break;

                    case AttackType.RangeSplash: // 1
                        val = 1f * barOriginWidth;
                        break;

                    default:
                        break;
                }

                var newSize = new Vector2(val, this.currBar.rectTransform.sizeDelta.y);
                // Both bars get the same size, so no upgrade difference is drawn; the current
                // bar's height is kept.
                this.upgradeBar.rectTransform.sizeDelta = this.currBar.rectTransform.sizeDelta = newSize;
            }
        }

        [Inject]
        public void Construct(ManageMenuViewSettings settings)
        {
            this._configs = new Config[AttackTypeExtensions.TotalCount];

            this._configs[(int)AttackType.Melee] = settings.attackType_melee;
            this._configs[(int)AttackType.LongRange] = settings.attackType_longRange;
            this._configs[(int)AttackType.VeryLongRange] = settings.attackType_veryLongRange;
            this._configs[(int)AttackType.RangeSplash] = settings.attackType_rangeSplash;
            this._configs[(int)AttackType.MeleeSplash] = settings.attackType_meleeSplash;
        }

        /// <summary>
        /// Inspector preview buttons, one per attack type.
        /// </summary>
        [Vexe.Runtime.Types.Show]
        private void SetValue_Melee()
        {
            this.Value = AttackType.Melee;
        }

        [Vexe.Runtime.Types.Show]
        private void SetValue_LongRange()
        {
            this.Value = AttackType.LongRange;
        }

        [Vexe.Runtime.Types.Show]
        private void SetValue_VeryLongRange()
        {
            this.Value = AttackType.VeryLongRange;
        }

        [Vexe.Runtime.Types.Show]
        private void SetValue_RangeSplash()
        {
            this.Value = AttackType.RangeSplash;
        }

        [Vexe.Runtime.Types.Show]
        private void SetValue_MeleeSplash()
        {
            this.Value = AttackType.MeleeSplash;
        }

        /// <summary>
        /// The attack type is set through Value; this numeric path always throws.
        /// </summary>
        public override void SetValue(float prev, float next)
        {
            throw new NotSupportedException();
        }
    }
}
