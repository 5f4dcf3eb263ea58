using System;
using UnityEngine;

namespace Assets.Game.UI.Menus.Credits
{
    /// <summary>
    /// How the credit rows are drawn: a prefab holding a TextMeshPro for each kind of text row,
    /// the image prefabs (found by name) and the height each row kind takes.
    /// </summary>
    [Serializable]
    class CreditSettings
    {
        public GameObject titlePrefab;
        public GameObject namePrefab;
        public GameObject textPrefab;
        public GameObject[] imagePrefabs;

        public float titleHeight = 0.12f;
        public float nameHeight = 0.08f;
        public float textHeight = 0.08f;
        public float imageHeight = 0.3f;
        public float newLineHeight = 0.08f;

        public GameObject FindImagePrefab(string name)
        {
            foreach (var prefab in imagePrefabs)
            {
                if (prefab.name == name) return prefab;
            }
            return null;
        }
    }
}
