/*
 * Drives an actor's status bar: it shows the level as text, scales a front bar to the health ratio
 * and spawns a pooled hit effect sized to the health just lost. Awake looks up child transforms by
 * name, so the prefab needs those named children. Setting HealthRatio calls SpawnHitEffect before
 * it stores the new ratio, so the effect compares the new value against the previous one. The
 * full-health mesh is swapped for the normal mesh once health drops below 1.
 */
using UnityEngine;
using TMPro;
using Vexe.Runtime.Types;
using Assets.Game.Effects;

namespace Assets.Game.UI.Combat.StatusBars
{
    public class BaseActorInformation :  BaseBehaviour, IActorInformationLabel
    {
        //Object references
        [SerializeField]
        private TMP_Text levelTextMesh;
        [SerializeField]
        private Transform levelBackground;
        /// <summary>
        /// Captured the first time a two-digit level is set, so later sets scale from the original
        /// size and don't compound the 1.2 factor.
        /// </summary>
        private Vector3? levelBackgroundBaseScale;
        [SerializeField]
        private Transform barTr; //Reference to this bar itself
        [SerializeField]
        private Transform twoDigits_barPos;
        [SerializeField]
        private Transform healthBar_Front;
        private MeshFilter meshFilter;
        [SerializeField]
        private Transform healthBar_Front_End;


        /// <summary>
        /// MaxValue means no ratio has been set yet, so the first HealthRatio set spawns no hit
        /// effect.
        /// </summary>
        float prevHealthRatio = float.MaxValue;

        [SerializeField]
        private Mesh fullHPMesh;
        [SerializeField]
        private Mesh normalMesh;

        public int Level
        {
            set
            {
                if(levelTextMesh != null)
                {
                    if (value == 0)
                    {
                        levelTextMesh.text = "?";
                    }
                    else
                    {
                        levelTextMesh.text = value.ToString();
                    }

                    // Levels of 10 or more move the bar to the two-digit anchor and widen the
                    // background; nothing here reverses this if a later level is below 10.
                    if (value >= 10)
                    {
                        if (twoDigits_barPos)
                        {
                            barTr.position = twoDigits_barPos.position;
                        }

                        if (levelBackground)
                        {
                            if (levelBackgroundBaseScale == null)
                            {
                                levelBackgroundBaseScale = levelBackground.localScale;
                            }
                            levelBackground.localScale = levelBackgroundBaseScale.Value * 1.2f;
                        }
                    }
                }
            }
        }

        public float HealthRatio
        {
            set
            {
                healthBar_Front.localScale = new Vector3(value, 1f, 1f);

                // Must run before prevHealthRatio is overwritten. For example, going from 0.8 to
                // 0.5 spawns an effect with x scale 0.3.
                SpawnHitEffect(value);

                prevHealthRatio = value;

                // The swap only goes one way; nothing here restores fullHPMesh when health returns
                // to 1.
                if(fullHPMesh != null && normalMesh != null && 
                    prevHealthRatio != 1f && meshFilter.sharedMesh == fullHPMesh)
                {
                    meshFilter.sharedMesh = normalMesh;
                }
            }
        }

        public void SpawnHitEffect(float curHealthRatio)
        {
            //skip first frame
            if(prevHealthRatio == float.MaxValue)
            {
                return;
            }

            if(curHealthRatio < prevHealthRatio)
            {
                HealthBarHitEffect healthEffect = CombatEffectPool.Instance.HealthBarHitPool.Spawn(healthBar_Front_End) as HealthBarHitEffect;

                // Passing true keeps the effect's world position when it is reparented under the
                // bar.
                healthEffect.transform.SetParent(barTr, true);

                float ratioLost = prevHealthRatio - curHealthRatio;

                healthEffect.FollowingTransform = healthBar_Front_End;
                healthEffect.transform.position = healthBar_Front_End.position;
                healthEffect.transform.localScale = new Vector3(ratioLost, 1f, 1f);
            }
        }

        private void Awake()
        {
            AutoConnect();
        }
            
        [Show]
        private void AutoConnect()
        {
            // These lookups replace any serialized references; meshFilter depends on the
            // HealthBar_Front child being found.
            levelTextMesh = GetComponentInChildren<TMP_Text>();
            twoDigits_barPos = transform.FindDeepChild("TwoDigits_BarPos");
            levelBackground = transform.FindDeepChild("LevelBackground");
            barTr = transform.FindDeepChild("HealthBar");
            healthBar_Front = transform.FindDeepChild("HealthBar_Front");
            healthBar_Front_End = transform.FindDeepChild("HealthBar_Front_End");
            meshFilter = healthBar_Front.GetComponent<MeshFilter>();
        }

        public void SetVisible(bool b)
        {
            gameObject.SetActive(b);
        }
    }
}
