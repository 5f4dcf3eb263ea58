/*
 * Models a rectangular frame centred at the origin: the outer rectangle with the inner rectangle
 * cut out. Widths and heights are full sizes and are halved for every bound. Intersect tests the
 * hole first and then the outer box. RandomPosition picks one RelativeDirection2D value and maps
 * its flags to an x band and a y band. CreateMesh hands the four sizes to FrameMeshBuilder.
 */
using System;
using UnityEngine;
using Assets.QuaneRio.Geometries;
using Assets.QuaneRio.Service;

namespace Assets.QuaneRio.MathLib
{
    [Serializable]
    public class Frame : IPrimitive2D
    {
        [SerializeField]
        public float innerWidth;
        [SerializeField]
        public float innerHeight;
        [SerializeField]
        public float outerWidth;
        [SerializeField]
        public float outerHeight;
        public Frame()
        {

        }
        public Mesh CreateMesh()
        {
            var meshBuilder = new FrameMeshBuilder()
            {
                InnerWidth = innerWidth,
                InnerHeight = innerHeight,
                OuterWidth = outerWidth,
                OuterHeight = outerHeight,
            };

            Mesh mesh = meshBuilder.Build();
            return mesh;
        }

        public bool Intersect(float x, float y)
        {
            // Halving turns the full sizes into bounds around the origin; an inner width of 2
            // gives the range [-1,1].
            float halfInnerW = innerWidth / 2.0f;
            float halfInnerH = innerHeight / 2.0f;
            float halfOuterW = outerWidth / 2.0f;
            float halfOuterH = outerHeight / 2.0f;

            // The hole is checked first with inclusive bounds, so a point on the inner edge counts
            // as outside the frame.
            if (-halfInnerW <= x && x <= halfInnerW &&
                -halfInnerH <= y && y <= halfInnerH)
            {
                return false;
            }

            // The outer bounds are also inclusive, so the outer edge belongs to the frame.
            if (-halfOuterW <= x && x <= halfOuterW &&
                -halfOuterH <= y && y <= halfOuterH)
            {
                return true;
            }

            return false;
        }

        public Vector2 RandomPosition()
        {
            // The direction value read from RelativeDirection2DExtension.Directions chooses which
            // side strip the sample falls in.
            IRandomGenerator rand = RandomGeneratorLocator.GetService();

            // random direction
            RelativeDirection2D direction = rand.Next(RelativeDirection2DExtension.Directions);

            // side : x, y
            float innerXHalf = innerWidth * 0.5f;
            float innerYHalf = innerHeight * 0.5f;

            float outerXHalf = outerWidth * 0.5f;
            float outerYHalf = outerHeight * 0.5f;

            // calculate min, max
            float sideXMin = -innerXHalf, sideXMax = innerXHalf;
            // Without a horizontal flag, x stays inside the inner width. Left selects [-outer,
            // -inner], and Right, checked later, overrides Left if both are set. With inner 2x2,
            // outer 4x4 and Left only, x lies in [-2,-1] and y in [-1,1].
            if ((direction & RelativeDirection2D.Left) == RelativeDirection2D.Left)
            {
                sideXMin = -outerXHalf; sideXMax = -innerXHalf;
            }
            if ((direction & RelativeDirection2D.Right) == RelativeDirection2D.Right)
            {
                sideXMin = innerXHalf; sideXMax = outerXHalf;
            }

            
            float sideYMin = -innerYHalf, sideYMax = innerYHalf;
            // The same applies on y: Forward selects the top strip, Backward the bottom strip, and
            // Backward wins if both are set. One horizontal and one vertical flag together give a
            // corner.
            if ((direction & RelativeDirection2D.Forward) == RelativeDirection2D.Forward)
            {
                sideYMin = innerYHalf;
                sideYMax = outerYHalf;
            }
            if ((direction & RelativeDirection2D.Backward) == RelativeDirection2D.Backward)
            {
                sideYMin = -outerYHalf; sideYMax = -innerYHalf;
            }

            // create random position
            float sizeX = rand.NextFloat(sideXMin, sideXMax);
            float sizeY = rand.NextFloat(sideYMin, sideYMax);
            
            return new Vector2(sizeX, sizeY);
        }

        public bool FindClosestPoint(float x, float y, out Vector2 pos)
        {
            pos = Vector2.zero;
            return false;
        }
    }
}
