/*
 * Models an axis-aligned rectangle centred at the origin, with width and height as full sizes.
 * Intersect uses inclusive half-extent bounds. CreateMesh reuses FrameMeshBuilder with a
 * zero-sized hole. RandomPosition samples each axis within the half extents.
 */
using System;
using UnityEngine;
using Assets.QuaneRio.Geometries;
using Assets.QuaneRio.Service;

namespace Assets.QuaneRio.MathLib
{
    [Serializable]
    public class Rectangle : IPrimitive2D
    {
        [SerializeField]
        public float width;
        [SerializeField]
        public float height;
        public Rectangle()
        {
           
        }

        public float HalfWidth
        {
            get { return width * 0.5f; }
        }

        public float HalfHeight
        {
            get { return height * 0.5f; }
        }

        public Mesh CreateMesh()
        {
            // Zero inner sizes make the frame builder produce a solid rectangle.
            var meshBuilder = new FrameMeshBuilder()
            { 
                InnerWidth = 0,
                InnerHeight = 0,
                OuterWidth = width,
                OuterHeight = height, 
            };

            Mesh mesh = meshBuilder.Build();
            return mesh;
        }
        public bool Intersect(float x, float y)
        {
            // Bounds are inclusive; a width of 4 accepts x from -2 to 2, edges included.
            bool resultX = -HalfWidth <= x && x <= HalfWidth;
            bool resultY = -HalfHeight <= y && y <= HalfHeight;

            return resultX && resultY;
        }

        public Vector2 RandomPosition()
        {
            IRandomGenerator rand = RandomGeneratorLocator.GetService();

            // Each axis is drawn separately within the half extents.
            float sizeX = rand.NextFloat(-HalfWidth, HalfWidth);
            float sizeY = rand.NextFloat(-HalfHeight, HalfHeight);

            return new Vector2( sizeX, sizeY );
        }
    }
}
