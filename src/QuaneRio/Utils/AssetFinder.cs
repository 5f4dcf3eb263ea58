/*
 * Static asset lookups by name, file name or directory. As written, every lookup returns null, and
 * ConvertGuidsToAssetPaths and FindAssetPathInDirectory return empty arrays, so callers must
 * handle a missing result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.QuaneRio.Utils
{
    class AssetFinder
    {
        public static GameObject FindPrefab(string name)
        {
            return null;
        }

        public static T FindComponent<T>(string name) where T : UnityEngine.Object
        {
            var obj = FindComponent(name, typeof(T));
            // The as cast yields null rather than an exception when the found object is not a T.
            return obj as T;
        }

        public static UnityEngine.Object FindComponent(string name, System.Type type)
        {
            return null;
        }

        static string[] ConvertGuidsToAssetPaths(string[] guids)
        {
            return new string[0];
        }

        static T FindComponentWithFileNameWithoutExtension<T>(string filename) where T : UnityEngine.Object
        {
            // Same cast pattern as FindComponent<T>: a result of another type becomes null.
            var obj = FindComponentWithFileNameWithoutExtension(filename, typeof(T));
            return obj as T;
        }

        static UnityEngine.Object FindComponentWithFileNameWithoutExtension(string filename, System.Type type)
        {
            return null;
        }

        static T FindComponentWithFileName<T>(string filename) where T : UnityEngine.Object
        {
            // Delegates to the non-generic overload and casts with as, so a type mismatch also
            // gives null.
            var obj = FindComponentWithFileName(filename, typeof(T));
            return obj as T;
        }

        static UnityEngine.Object FindComponentWithFileName(string filename, System.Type type)
        {
            return null;
        }

        public static string[] FindAssetPathInDirectory(string path)
        {
            var ret = new List<string>();
            // Returns an empty array rather than null, so callers can iterate the result directly.
            return ret.ToArray();
        }

        public static Material FindMaterial(string name)
        {
            return null;
        }

        public static Sprite FindSprite(string name)
        {
            return null;
        }

        static T FindAssetByName<T>(string name) where T : UnityEngine.Object
        {
            return null;
        }

        static T FindAssetsByFilePath<T>(string name) where T : UnityEngine.Object
        {
            return null;
        }


    }
}
