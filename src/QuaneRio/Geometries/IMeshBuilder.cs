using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    /// <summary>
    /// Builds one procedural mesh from its public settings; GetMeshName names it after them.
    /// </summary>
    public interface IMeshBuilder
    {
        Mesh Build();
        string GetMeshName();
    }
}
