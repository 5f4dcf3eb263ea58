/*
 * Shows the food resource as a fill gauge, with a particle effect that follows the gauge's leading
 * edge. The fill is measured against the maximum amount at the highest food level.
 * ConnectComponents builds two effect instances, a normal one and a boost one. SetResourceStatus
 * turns on one or the other depending on the deck's time scale, and stops emission on both when
 * every unit is available. While the bar is enabled, food skill system events swap the gauge
 * sprite between normal and boost.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Main;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat
{
    public class ResourceStatusBar : AbstractResourveView
    {
        Image gaugeImage;

        public Sprite gaugeSprite_normal;
        public Sprite gaugeSprite_boost;

        public GameObject GaugeChargingEffectPrefab;
        GameObject gaugeChargingEffect;
        ParticleSystem gaugeChargingEffect_ps;
        float gaugeChargingEffect_duration;
        Transform Trans_gaugeChargingEffect;

        public GameObject GaugeChargingEffect_BoostPrefab;
        GameObject gaugeChargingEffect_Boost;
        ParticleSystem[] gaugeChargingEffect_Boost_ps;
        Transform Trans_gaugeChargingEffect_Boost;

        float maxAmountAtMaxLevelFromDB;
        float initWidth;
        public override void SetResourceStatus(float curr, int available, int total)
        {
            // For example, curr 30 against a top-level max of 120 gives a fill of 0.25.
            gaugeImage.fillAmount = curr / maxAmountAtMaxLevelFromDB;

            var em = gaugeChargingEffect_ps.emission;
            var main = gaugeChargingEffect_ps.main;

            // With every unit available, emission stops and simulation speed doubles so the
            // particles already out finish quickly; the effect position is not updated in this
            // case.
            if (available == total)
            {
                em.enabled = false;
                main.simulationSpeed = 2f;
                for(int i = 0; i < gaugeChargingEffect_Boost_ps.Length; ++i)
                {
                    em = gaugeChargingEffect_Boost_ps[i].emission;
                    em.enabled = false;
                    main = gaugeChargingEffect_Boost_ps[i].main;
                    main.simulationSpeed = 2f;
                }
            }
            else
            {
                
                // Any time scale other than 1 counts as boost, switching emission from the normal
                // effect to every boost particle system.
                if (this.player.troopDeck.TimeScale != 1.0f)
                {
                    em = gaugeChargingEffect_ps.emission;
                    em.enabled = false;
                    for (int i = 0; i < gaugeChargingEffect_Boost_ps.Length; ++i)
                    {
                        em = gaugeChargingEffect_Boost_ps[i].emission;
                        em.enabled = true;
                        main = gaugeChargingEffect_Boost_ps[i].main;
                        main.simulationSpeed = 1f;
                    }
                }
                else
                {
                    em = gaugeChargingEffect_ps.emission;
                    em.enabled = true;
                    main = gaugeChargingEffect_ps.main;
                    main.simulationSpeed = 1f;
                    for (int i = 0; i < gaugeChargingEffect_Boost_ps.Length; ++i)
                    {
                        em = gaugeChargingEffect_Boost_ps[i].emission;
                        em.enabled = false;
                    }
                }
                // Moves the effects to the fill edge; with a width of 400 and a fill of 0.25 they
                // sit at local x 100.
                UpdateGaugeChargingEffectPos(new Vector3(initWidth * gaugeImage.fillAmount, 0));
            }
        }
        void UpdateGaugeChargingEffectPos(Vector3 newPos)
        {
            // Both effects share one position, so switching between normal and boost does not make
            // the effect jump.
            this.Trans_gaugeChargingEffect.localPosition = this.Trans_gaugeChargingEffect_Boost.localPosition = newPos;
        }

        protected override void ConnectComponents()
        {

            this.gaugeImage = GetComponent<Image>();

            // Width is captured once, so the edge position assumes the bar's size does not change
            // later.
            initWidth = GetComponent<RectTransform>().rect.width;

            gaugeChargingEffect = Instantiate(GaugeChargingEffectPrefab);
            // Passing false keeps the prefab's local transform relative to the bar.
            gaugeChargingEffect.transform.SetParent(transform, false);
            gaugeChargingEffect_ps = gaugeChargingEffect.GetComponent<ParticleSystem>();

            gaugeChargingEffect_Boost = Instantiate(GaugeChargingEffect_BoostPrefab);
            gaugeChargingEffect_Boost.transform.SetParent(transform, false);
            // Includes inactive children, so every boost particle system is switched by
            // SetResourceStatus.
            gaugeChargingEffect_Boost_ps = gaugeChargingEffect_Boost.GetComponentsInChildren<ParticleSystem>(true);

            this.Trans_gaugeChargingEffect = gaugeChargingEffect.transform;
            this.Trans_gaugeChargingEffect_Boost = gaugeChargingEffect_Boost.transform;

            int maxLevel = ResourceLevels.Food.MaxLevel;
            // Denominator for the fill, so the gauge is full only at the top level's maximum.
            maxAmountAtMaxLevelFromDB = ResourceLevels.Food[maxLevel].Max;
        }

        void OnSystemEvent(SystemEvent evt) {
            switch (evt.evt) {
                case SystemEventType.Combat_Skill_Food_Activated:
                    this.gaugeImage.sprite = gaugeSprite_boost;
                    break;
                case SystemEventType.Combat_Skill_Food_Deactivated:
                    this.gaugeImage.sprite = gaugeSprite_normal;
                    break;
            }
        }

        protected override void OnEnable() {
            base.OnEnable();

            // Subscribes only if the dispatcher exists when the bar is enabled; OnDisable removes
            // the handler the same way.
            if(SystemEventDispatcher.Instance != null) {
                SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
            }
        }

        protected override void OnDisable() {
            base.OnDisable();

            if(SystemEventDispatcher.Instance != null) {
                SystemEventDispatcher.Instance.OnSystemEvent -= OnSystemEvent;
            }
        }
    }
}
