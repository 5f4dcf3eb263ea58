/*
 * Gathers the StretchMeshShadow and AttachedMeshShadow components under an object, inactive ones
 * included, into one IShadow that forwards visibility and refresh calls to each of them. The
 * components are collected once in the constructor, so any added later are not reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Extensions;

namespace Assets.Game.Effects
{
    internal class EntityShadow : IShadow
    {
        static readonly Predicate<IShadow> nullChecker = s => s == null;
        StretchMeshShadow[] stretchMeshShadows;
        AttachedMeshShadow[] attachedMeshShadows;
        IShadow[] shadows;

        public EntityShadow(GameObject obj)
        {
            stretchMeshShadows = obj.GetComponentsInChildren<StretchMeshShadow>(true);
            attachedMeshShadows = obj.GetComponentsInChildren<AttachedMeshShadow>(true);

            var temp = new List<IShadow>();
            temp.AddRange(stretchMeshShadows);
            temp.AddRange(attachedMeshShadows);
            // Null entries are dropped before the array is kept, so the loops below never meet
            // one.
            temp.RemoveAll(nullChecker);

            shadows = temp.ToArray();
        }
        
        public void SetShadowVisible(bool visible)
        {
            // The array is never null after construction; an empty one makes this a no-op.
            if(shadows.IsNullOrEmpty())
            {
                return;
            }

            foreach (var shadow in shadows)
            {
                shadow.SetShadowVisible(visible);
            }
        }

        public void Refresh()
        {
            foreach(var shadow in shadows)
            {
                shadow.Refresh();
            }
        }
    }
}
