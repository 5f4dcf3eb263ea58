using Assets.Game.Effects;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.Core
{
    /// <summary>
    /// Holds the high and low polygon versions of an actor's model and shows one of them. An
    /// actor registers it with its world on spawn (showing the default level) and unregisters it
    /// on despawn.
    /// </summary>
    public class HighLowPolygonMesh : MonoBehaviour
    {
        public GameObject highPolygon;
        public GameObject lowPolygon;

        MeshLevelType level = MeshLevelTypeExtensions.Default;
        Actor owner;
        WorldModel world;

        public MeshLevelType Level { get { return level; } }

        public bool IsRegistered { get { return world != null; } }

        public void RegisterWorld(Actor owner, WorldModel world)
        {
            this.owner = owner;
            this.world = world;
            SetLevel(MeshLevelTypeExtensions.Default);
        }

        public void UnregisterWorld()
        {
            this.owner = null;
            this.world = null;
        }

        public void SetLevel(MeshLevelType level)
        {
            this.level = level;
            if (highPolygon != null) { highPolygon.SetActive(level == MeshLevelType.High); }
            if (lowPolygon != null) { lowPolygon.SetActive(level == MeshLevelType.Low); }
        }
    }
}
