using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    /// <summary>
    /// Builds a w x h plane whose texture tiles every TexSize units (TexGridSize UV per unit).
    /// </summary>
    public interface IScalablePlaneMeshFactory
    {
        Mesh CreateMesh(int w, int h);
        string GetMeshName(int w, int h);
        float TexGridSize { get; set; }
        int TexSize { get; set; }
    }

    public enum ScalablePlaneMeshType
    {
        Simple,
        Optimize,
        SingleQuad,
    }
}
