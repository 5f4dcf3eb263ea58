/*
 * Models a ring-shaped slice between innerRadius and outerRadius, using the same radian angle
 * convention as CircleSector. Intersect is built from two CircleSector tests. CreateMesh passes
 * both radii to CircleSectorMeshBuilder. RandomPosition draws its distance between the two radii.
 */
using System;
using UnityEngine;
using Assets.QuaneRio.Geometries;
using Assets.QuaneRio.Service;

namespace Assets.QuaneRio.MathLib
{
    /// <summary> 부채꼴 모양인데 가운데를 팜 </summary>
    [Serializable]
    public struct CircleSectorWithHole : IPrimitive2D
    {
        [SerializeField]
        public float innerRadius;

        [SerializeField]
        public float outerRadius;

        [SerializeField]
        public float centralAngle;

        [SerializeField]
        public float directionAngle;

        /// <summary> radian </summary>
        public float LeftAngle
        {
            get { return directionAngle + centralAngle / 2.0f; }
        }

        /// <summary> radian </summary>
        public float RightAngle
        {
            get { return directionAngle - centralAngle / 2.0f; }
        }

        public bool Intersect(float x, float y)
        {
            // The two sectors differ only in radius, so the point must lie in the outer one and
            // outside the inner one.
            CircleSector outerSector = new CircleSector()
            {
                centralAngle = centralAngle,
                directionAngle = directionAngle,
                radius = outerRadius,
            };

            CircleSector innerSector = new CircleSector()
            {
                directionAngle = directionAngle,
                centralAngle = centralAngle,
                radius = innerRadius,
            };

            bool result1 = outerSector.Intersect(x, y);
            bool result2 = innerSector.Intersect(x, y);

            // CircleSector counts its own boundary as inside, so points at exactly innerRadius are
            // excluded here and points at exactly outerRadius are kept; with radii 1 and 2 and
            // directionAngle 0, (1,0) returns false and (2,0) returns true.
            return result1 && !result2;
        }

        public Mesh CreateMesh()
        {
            // from radian to degree
            float centralAngleDeg = centralAngle * Mathf.Rad2Deg;
            float directionAngleDeg = directionAngle * Mathf.Rad2Deg;
            float startAngleDeg = directionAngleDeg - centralAngleDeg * 0.5f;
            float finshAngleDeg = directionAngleDeg + centralAngleDeg * 0.5f;

            // A nonzero InnerRadius makes the builder leave the hole open; 16 slices are always
            // used.
            var meshBuilder = new CircleSectorMeshBuilder()
            {
                InnerRadius = innerRadius,
                OuterRadius = outerRadius,
                StartAngle = startAngleDeg,
                FinishAngle = finshAngleDeg,
                Slices = 16,
            };

            Mesh mesh = meshBuilder.Build();
            return mesh;
        }

        public Vector2 RandomPosition()
        {
            // The generator is fetched from the locator on every call.
            IRandomGenerator rand = RandomGeneratorLocator.GetService();

            // innerRadius ~ outerRadius
            float distance = rand.NextFloat(innerRadius, outerRadius);

            // [-1,1] * centraAngle/2 + directionAngle
            float angle = rand.NextFloat(-1, 1);
            // The [-1,1] factor scaled by half the central angle keeps the angle between
            // RightAngle and LeftAngle.
            angle = centralAngle * 0.5f * angle + directionAngle;

            float posX = Mathf.Cos(angle) * distance;
            float posY = Mathf.Sin(angle) * distance;
            return new Vector2(posX, posY);

        }
    }
}
