using System;

using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.QuaneRio.Utils
{
    public class UnityEditorHelper
    {
        public static void SetDirtyIfGuiChanged(UnityEngine.Object obj)
        {
#if UNITY_EDITOR
            if (GUI.changed && UnityEditor.PrefabUtility.GetPrefabType(obj) != UnityEditor.PrefabType.ModelPrefab)
            {
                UnityEditor.EditorUtility.SetDirty(obj);
            }
#endif
        }

        public static void SetDirty(UnityEngine.Object obj)
        {
#if UNITY_EDITOR
            if (UnityEditor.PrefabUtility.GetPrefabType(obj) != UnityEditor.PrefabType.ModelPrefab)
            {
                UnityEditor.EditorUtility.SetDirty(obj);
            }
#endif
        }

        public static void RefreshDatabase()
        {
#if UNITY_EDITOR
            UnityEditor.AssetDatabase.Refresh(UnityEditor.ImportAssetOptions.ForceUpdate);
#endif
        }
    }
}
