/*
 * Picks one of three plane factories by MeshType and hands it Width and Height to build and name
 * the mesh. Each call creates a fresh factory and sets TexSize to 8 and TexGridSize to 0.125. With
 * those values, every variant repeats the texture once per 8 units.
 */
using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    /// <summary>
    /// 6 평면을 가진 메시, 결과물의 가로세로 px
    /// </summary>
    public class ScalablePlaneMeshBuilder : IMeshBuilder
    {
        public ScalablePlaneMeshType MeshType;
        
        /// <summary>
        /// 단위 픽셀이다.
        /// </summary>
        public int Width;
        public int Height;

        #region IMeshBuilder 멤버

        public Mesh Build()
        {
            IScalablePlaneMeshFactory factory = CreateFactory();
           

            return factory.CreateMesh(Width,Height);
        }

        public string GetMeshName()
        {
            // A separate factory is built here, so the returned name matches the one Build assigns
            // for the same field values.
            IScalablePlaneMeshFactory factory = CreateFactory();

            return factory.GetMeshName(Width, Height);
        }

        private IScalablePlaneMeshFactory CreateFactory()
        {
            IScalablePlaneMeshFactory factory = null;
            switch (MeshType)
            {
                case ScalablePlaneMeshType.Simple:
                    factory = new SimpleScalablePlaneMeshFactory();
                    break;
                case ScalablePlaneMeshType.Optimize:
                    factory = new OptimizedScalablePlaneMeshFactory();
                    break;
                case ScalablePlaneMeshType.SingleQuad:
                    factory = new SingleQuadScalablePlaneMeshFactory();
                    break;
            }


            // This runs after construction, so it replaces any TexSize a factory's constructor
            // set.
            factory.TexSize = 8;
            factory.TexGridSize = 1.0f / factory.TexSize;
            return factory;
        }

        #endregion
    }
}
