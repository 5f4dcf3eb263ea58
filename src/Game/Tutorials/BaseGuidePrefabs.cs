/*
 * Holds a set of guide prefab references as public instance fields and hands them to a tutorial
 * flow. Subclasses bind each field's type into a Zenject container, AutoConnect fills empty fields
 * from assets found in a directory, and GetGuideTypes lists the field types so a flow can resolve
 * one guide per field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

using Assets.QuaneRio.Utils;
using System.Reflection;

namespace Assets.Game.Tutorials
{
    public abstract class BaseGuidePrefabs
    {
        public abstract void Bind(DiContainer c);

        protected BaseGuidePrefabs()
        {}

        /// <summary>
        /// Fields that are already set are kept. For an empty field every path is searched, so when
        /// several assets carry a component of the field's type, the last match found is the one
        /// stored.
        /// </summary>
        public void AutoConnect(string assetdir)
        {
            string[] prefabPaths = AssetFinder.FindAssetPathInDirectory(assetdir);
            FieldInfo[] fields = this.GetType()
                .GetFields(BindingFlags.Public | BindingFlags.Instance);

            foreach (FieldInfo field in fields)
            {
                if (field.GetValue(this) != null)
                {
                    continue;
                }

                foreach (string path in prefabPaths)
                {
                    UnityEngine.Object mono = AssetFinder.FindComponent(path, field.FieldType);
                    if (mono != null)
                    {
                        field.SetValue(this, mono);
                    }
                }
            }
        }

        public Type[] GetGuideTypes()
        {
            List<Type> ret = new List<Type>();
            FieldInfo[] fields = this.GetType()
                .GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo field in fields)
            {
                ret.Add(field.FieldType);
            }

            return ret.ToArray();
        }
    }
}
