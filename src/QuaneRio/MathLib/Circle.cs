/*
 * Describes a circle centred at the origin that can build its mesh, test points and sample random
 * points inside it.
 */
using Assets.QuaneRio.Geometries;
using Assets.QuaneRio.Service;
using System;
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    [Serializable]
    public struct Circle : IPrimitive2D
    {
        [SerializeField] public float radius;

        public Mesh CreateMesh()
        {
            var builder = new CircleMeshBuilder()
            {
                Radius = radius,
                Slices = 32,
            };

            var mesh = builder.Build();
            return mesh;
        }

        public bool Intersect(float x, float y)
        {
            // (0, 0) 에서 시작하는 원으로 가정되어 있다.

            var disSqrRR = (x * x) + (y * y);

            // The edge counts as inside: with radius 2, point (1, 1) gives 2 <= 4.
            return disSqrRR <= (radius * radius);
        }

        public Vector2 RandomPosition()
        {
            // Angle and distance are drawn separately from the shared random service, then
            // converted from polar to Cartesian coordinates.
            var rndg = RandomGeneratorLocator.GetService();

            // rad
            var rad = rndg.NextFloat(-Mathf.PI, Mathf.PI);

            // sin, cos
            var dist = rndg.NextFloat(0, radius);

            // calc position
            var x = Mathf.Cos(rad) * dist;
            var y = Mathf.Sin(rad) * dist;

            return new Vector2(x, y);
        }
    }
}
