// Stand-in for the YounGenTech Health Script asset (YounGenTech.HealthScript): a Health component
// holding a value clamped to [0, MaxValue], taking damage (unless invincible) and heals, and raising
// OnChangedHealth on every change and OnDeath when the value reaches 0.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace YounGenTech.HealthScript
{
    /// <summary>One damage or heal: who caused it and how much.</summary>
    public class HealthEvent
    {
        public GameObject OriginGameObject;
        public float Amount;

        public HealthEvent(GameObject originGameObject, float amount)
        {
            OriginGameObject = originGameObject;
            Amount = amount;
        }
    }

    [Serializable]
    public class HealthChangedEvent : UnityEvent<float>
    {
    }

    [Serializable]
    public class HealthEventEvent : UnityEvent<HealthEvent>
    {
    }

    public class Health : MonoBehaviour
    {
        [SerializeField]
        float currentValue = 100f;

        [SerializeField]
        float maxValue = 100f;

        [SerializeField]
        bool invincible = false;

        /// <summary>Raised with the new value whenever it changes (serialized: a prefab's persistent listeners are copied
        /// to its clones, runtime listeners are not).</summary>
        public HealthChangedEvent OnChangedHealth = new HealthChangedEvent();

        /// <summary>Raised when the value drops to 0 (serialized, as OnChangedHealth).</summary>
        public HealthEventEvent OnDeath = new HealthEventEvent();

        public bool Invincible { get { return invincible; } set { invincible = value; } }

        public float MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = Mathf.Max(0f, value);
                if (currentValue > maxValue) Value = maxValue;
            }
        }

        public float Value
        {
            get { return currentValue; }
            set { SetValue(value, null); }
        }

        public float NormalizedValue { get { return maxValue > 0f ? currentValue / maxValue : 0f; } }

        bool IsAlive { get { return currentValue > 0f; } }

        /// <summary>Lowers the value by the event's amount; nothing happens while invincible or dead.</summary>
        public void Damage(HealthEvent healthEvent)
        {
            if (invincible || !IsAlive || healthEvent.Amount <= 0f) return;
            SetValue(currentValue - healthEvent.Amount, healthEvent);
        }

        /// <summary>Raises the value by the event's amount, up to MaxValue; the dead are not healed.</summary>
        public void Heal(HealthEvent healthEvent)
        {
            if (!IsAlive || healthEvent.Amount <= 0f) return;
            SetValue(currentValue + healthEvent.Amount, healthEvent);
        }

        void SetValue(float newValue, HealthEvent cause)
        {
            newValue = Mathf.Clamp(newValue, 0f, maxValue);
            var old = currentValue;
            if (newValue == old) return;
            currentValue = newValue;
            OnChangedHealth.Invoke(currentValue);
            if (old > 0f && currentValue <= 0f)
                OnDeath.Invoke(cause ?? new HealthEvent(gameObject, old - currentValue));
        }
    }
}
