/*
 * Wraps UnityEngine.Vector2 as IVector2<float> so the generic Mat3Core and TransformCore can work
 * with float vectors.
 */
using System;
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    [Serializable]
    public struct Vector2F : IVector2<float>
    {
        [SerializeField]
        private Vector2 v;

        public Vector2F(float x, float y)
        {
            v = new Vector2(x, y);
        }

        public float x
        {
            get { return v.x; }
            set { v.x = value; }
        }

        public float y
        {
            get { return v.y; }
            set { v.y = value; }
        }

        /// <summary>
        /// Index 0 is x and 1 is y; other indices are rejected by Vector2's own indexer.
        /// </summary>
        public float this[int index]
        {
            get { return v[index];  }
            set { v[index] = value; }
        }

        public float Dot(IVector2<float> o)
        {
            // The interface argument is cast to Vector2F, so any other IVector2<float>
            // implementation throws InvalidCastException.
            Vector2F other = (Vector2F)o;

            return Vector2.Dot(v, other.v);
        }
    }
}
