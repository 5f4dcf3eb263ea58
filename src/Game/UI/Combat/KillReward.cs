/*
 * Shows a money amount as plain integer text on a TextMeshPro label, which Awake asserts is
 * assigned.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using TMPro;

namespace Assets.Game.UI.Combat
{
    public class KillReward : BaseBehaviour
    {
        public TextMeshPro label;

        private void Awake()
        {
            Debug.Assert(label != null);
        }

        public void SetMoney(int money)
        {
            string str = money.ToString();
            label.text = str;
        }
    }
}
