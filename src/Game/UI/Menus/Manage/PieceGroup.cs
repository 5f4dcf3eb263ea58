/*
 * Builds and lays out one category's row of manage pieces and keeps their statuses in step with
 * the player's cards. BeginInitialize resolves an instance for each prefab from the Zenject
 * container by the prefab's entity type name. It parents that instance, places it at its slot,
 * records its resting pose and initializes it, handling one piece per frame. After that,
 * UpdatePiecesVisual turns card levels, plus the slot in the player's spell list for spells, into
 * a PieceStatus, and spell pieces move to their database slot. In the editor the slots are drawn
 * as flat cylinders coloured by category.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Vexe.Runtime.Types;
using Assets.Game.Core;
using Zenject;
using Assets.QuaneRio;
using Assets.Game.Players;

namespace Assets.Game.UI.Menus.Manage
{
    public class PieceGroup : BaseBehaviour
    {
        /// <summary>
        /// Copied into each piece by BeginInitialize. It also selects the status rules, the raised
        /// spell slots and the gizmo colour.
        /// </summary>
        public EntityCategory category;
        public ManagePiece[] prefabs;
        public float offsetX = 0.3f;
        public float offsetYForActive = 0.3f;
        /// <summary>
        /// Null until BeginInitialize starts, and Count, GetPiece and the input methods read it.
        /// </summary>
        ManagePiece[] pieces;
        DiContainer container;

        public ManagePiece[] Pieces => pieces;
        public int Count => pieces.Length;
        
        /// <summary>
        /// Linear search that returns the first piece of that type, or null when none matches.
        /// </summary>
        public ManagePiece GetPiece(EntityType type)
        {
            foreach (var piece in pieces)
            {
                if (piece.entityType == type) return piece;
            }

            return null;
        }

        [Inject]
        public void Construct(DiContainer container)
        {
            this.container = container;
        }

        public IEnumerator BeginInitialize()
        {
            pieces = new ManagePiece[prefabs.Length];

            for (int i = 0; i < prefabs.Length; i++)
            {
                var prefab = prefabs[i];
                var newID = prefab.entityType.ToString();

                // Expects a binding whose id is the type's name for every prefab.
                var obj = container.TryResolveId<ManagePiece>(newID);
                Debug.Assert(obj != null);
                obj.gameObject.SetActive(true);
                obj.transform.SetParent(this.transform);
                obj.transform.localPosition = MakeLocalPosition(i);
                obj.name = prefab.name;
                pieces[i] = obj;

                pieces[i].entityCategory = this.category;
                // SaveTransform runs after placement, so the saved pose is the slot position.
                // Initialize follows and does nothing if Awake has already run it.
                pieces[i].SaveTransform();
                pieces[i].Initialize();

                // Yielding here sets up one piece per frame, and entries later in the array stay
                // null until their turn, so callers have to wait for the coroutine to finish.
                yield return null;
            }

            UpdatePiecesVisual();

            if(category == EntityCategory.Spell)
            {
                // Spell pieces then move from prefab order to their slot in the player's spell
                // list.
                UpdateSpellPiecePosition();
            }
        }

        /// <summary>
        /// Places each piece at the slot given by its index in the player's SpellCards and saves
        /// that as its resting pose. Pieces not in the list keep their current place.
        /// </summary>
        public void UpdateSpellPiecePosition()
        {
            var pl = PlayerPersistentDatabase.Instance.Model;

            for (int i = 0; i < pieces.Length; i++)
            {
                var type = pieces[i].entityType;
                var idx = pieces[i].GetIndexFromDatabase();

                if (idx != -1)
                {
                    pieces[i].transform.localPosition = MakeLocalPosition(idx);
                    pieces[i].SaveTransform();
                }
            }
        }

        public void UpdatePiecesVisual()
        {
            var pl = PlayerPersistentDatabase.Instance.Model;

            for (int i = 0; i < pieces.Length; i++)
            {
                if (category == EntityCategory.Spell)
                {
                    var type = pieces[i].entityType;
                    var idx = pieces[i].GetIndexFromDatabase();
                    var lv = pl.SpellView.GetCardStatus(type).Level;

                    if (idx != -1)
                    {
                        // For example, with MaxSelectedSpell 2: slot 0 at level 3 is On, slot 4 at
                        // level 3 is Off, and any slot at level 0 is Locked. Pieces not in the
                        // spell list (index -1) are not redrawn.
                        if(idx < pl.MaxSelectedSpell && lv > 0)
                        {
                            pieces[i].UpdateVisual(ManagePiece.PieceStatus.On);
                        }
                        else if(lv == 0)
                        {
                            pieces[i].UpdateVisual(ManagePiece.PieceStatus.Locked);
                        }
                        else
                        {
                            pieces[i].UpdateVisual(ManagePiece.PieceStatus.Off);
                        }
                    }
                }
                else if (category == EntityCategory.Troop)
                {
                    var troopData = pl.TroopView.GetCardStatus(pieces[i].entityType);

                    // Troops have no Off state: level 0 is Locked, and anything else is On.
                    if (troopData.Level == 0)
                    {
                        pieces[i].UpdateVisual(ManagePiece.PieceStatus.Locked);
                    }
                    else
                    {
                        pieces[i].UpdateVisual(ManagePiece.PieceStatus.On);
                    }
                }
                else if(category == EntityCategory.Tower)
                {
                    // Towers always show On.
                    pieces[i].UpdateVisual(ManagePiece.PieceStatus.On);
                }
            }
        }

        /// <summary>
        /// Also covers pieces moving under GoToTargetPos, and each of those re-enables its own
        /// input when it arrives.
        /// </summary>
        public void DisableAllInput()
        {
            foreach (var piece in pieces)
            {
                piece.InputEnable(false);
            }
        }

        public void EnableAllInput()
        {
            foreach (var piece in pieces)
            {
                piece.InputEnable(true);
            }
        }

        /// <summary>
        /// Slots run along local X, offsetX apart, and the first two spell slots are lifted by
        /// offsetYForActive. With the defaults, spell slot 1 is (0.3, 0.3, 0), spell slot 3 is
        /// (0.9, 0, 0) and troop slot 1 is (0.3, 0, 0).
        /// </summary>
        public Vector3 MakeLocalPosition(int idx)
        {
            if (this.category == EntityCategory.Spell && idx < 2)
            {
                return new Vector3(idx * offsetX, offsetYForActive, 0);
            }
            else
            {
                return new Vector3(idx * offsetX, 0, 0);
            }
        }

        public Vector3 MakeWorldPosition(int idx)
        {
            var local = MakeLocalPosition(idx);
            return transform.TransformPoint(local);
        }

        Color[] gizmoColors;
        /// <summary>
        /// Rebuilt whenever the array is missing or EntityCategory's count has changed. Any
        /// category beyond the three listed keeps the default colour, which is fully transparent
        /// black.
        /// </summary>
        Color[] GizmoColors
        {
            get
            {
                var count = EnumExtensions<EntityCategory>.TotalCount;
                if (this.gizmoColors == null || this.gizmoColors.Length != count)
                {
                    this.gizmoColors = new Color[count];
                    this.gizmoColors[(int)EntityCategory.Tower] = Color.red;
                    this.gizmoColors[(int)EntityCategory.Troop] = Color.green;
                    this.gizmoColors[(int)EntityCategory.Spell] = Color.blue;
                }
                return this.gizmoColors;
            }
        }

        /// <summary>
        /// Uses the first prefab's CapsuleCollider radius for every slot, or 0.25 when there are no
        /// prefabs.
        /// </summary>
        private float GetDeployGizmoRadius()
        {
            if( this.prefabs == null || prefabs.Length == 0 )
            {
                var defaultRadius = 0.25f;
                return defaultRadius;
            }

            var collider = prefabs[0].GetComponent<CapsuleCollider>();
            var radus = collider.radius;

            return radus;
        }

        /// <summary>
        /// Runs in edit mode only. Slots are drawn from the prefab count, each as a cylinder 0.1
        /// tall at its world slot position.
        /// </summary>
        void OnDrawGizmos()
        {
            if (Application.isPlaying) return;
            if (this.prefabs == null) return;

            var color = this.GizmoColors[(int)this.category];

            for (int i = 0; i < prefabs.Length; i++)
            {
                var center = MakeWorldPosition(i);
                var radius = GetDeployGizmoRadius();
                DebugExtension.DebugCylinder(center, center + Vector3.up * 0.1f, color, radius);
            }
        }
    }
}
