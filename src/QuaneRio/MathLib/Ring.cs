/*
 * Describes an annulus centred at the origin, between innerRadius and outerRadius, with mesh
 * building, point tests and random sampling.
 */
using Assets.QuaneRio.Geometries;
using Assets.QuaneRio.Service;
using System;
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    [Serializable]
    public struct Ring : IPrimitive2D
    {
        [SerializeField] public float innerRadius;
        [SerializeField] public float outerRadius;

        public Mesh CreateMesh()
        {
            var builder = new RingMeshBuilder()
            {
                InnerRadius = innerRadius,
                OuterRadius = outerRadius,
                Slices = 32,
            };
            var mesh = builder.Build();
            return mesh;
        }

        public bool Intersect(float x, float y)
        {
            Circle inner = new Circle()
            {
                radius = innerRadius
            };
            Circle outer = new Circle()
            {
                radius = outerRadius
            };

            var isInner = inner.Intersect(x, y);
            var isOuter = outer.Intersect(x, y);

            // Both circle tests include their edge, so the inner edge counts as outside and the
            // outer edge as inside. With radii 1 and 2, point (1, 0) fails and (2, 0) passes.
            return isOuter && (isInner == false);
        }

        /// <summary>
        /// 주사위를 굴려서 결정하듯이 구현이 되어있다.
        /// </summary>
        public Vector2 RandomPosition()
        {
            float minRad = 0;
            float maxRad = 2.0f * Mathf.PI;

            // rad
            var rndg = RandomGeneratorLocator.GetService();
            var rad = rndg.NextFloat(minRad, maxRad);

            // sin, cos
            var dist = rndg.NextFloat(innerRadius, outerRadius);

            // calc position
            var x = Mathf.Cos(rad) * dist;
            var y = Mathf.Sin(rad) * dist;

            return new Vector2(x, y);
        }
    }
}
