namespace Assets.QuaneRio.Pools
{
    /// <summary>
    /// Told when a pool hands it out and when it goes back.
    /// </summary>
    public interface ISpawnable
    {
        void OnSpawned();
        void OnDespawned();
    }

    /// <summary>
    /// A pooled component that wants to know the pool it belongs to, so it can return itself.
    /// </summary>
    public interface IPoolRegistrable
    {
        void SetPool(UnityEngine.MonoBehaviour pool);
    }
}
