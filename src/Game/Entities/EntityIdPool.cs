/*
 * Hands out entity ids from three separate ranges: shared ids from 1 to 999, Alpha ids from 1001
 * to 1999 and Bravo ids from 2001 to 2999. Spawn chooses the range by team, and ReturnToPool gives
 * an id back to whichever pool says it owns it.
 */
namespace Assets.Game.Entities
{
  using Assets.QuaneRio.Utils;
  using Assets.Game.Core;
  using UnityEngine;

  using Zenject;

  [System.Serializable]
  public class EntityIdPool
  {
    private const int CommonFirstUniqueId = 1;
    private const int CommonLastUniqueId = 999;
    private const int PlayerAlphaFirstUniqueId = 1001;
    private const int PlayerAlphaLastUniqueId = 1999;
    private const int PlayerBravoFirstUnqiueId = 2001;
    private const int PlayerBravoLastUniqueId = 2999;

    [UnityEngine.SerializeField]
    private UniqueIdPool playerAlphaUniqueIdPool;
    
    [UnityEngine.SerializeField]
    private UniqueIdPool playerBravoUniqueIdPool;

    [UnityEngine.SerializeField]
    private UniqueIdPool commonUniqueIdPool;
    
    private UniqueIdPool[] pools;

    public EntityIdPool()
    {
      commonUniqueIdPool = new UniqueIdPool(CommonFirstUniqueId, CommonLastUniqueId);
      playerAlphaUniqueIdPool = new UniqueIdPool(PlayerAlphaFirstUniqueId, PlayerAlphaLastUniqueId);
      playerBravoUniqueIdPool = new UniqueIdPool(PlayerBravoFirstUnqiueId, PlayerBravoLastUniqueId);
      
      pools = new[]{ playerAlphaUniqueIdPool, playerBravoUniqueIdPool, commonUniqueIdPool };
    }

    /// <summary>
    /// Team None, and any value not listed, draws from the shared range.
    /// </summary>
    private UniqueIdPool GetUniqueIdPool(Team team)
    {
      switch (team)
      {
        case Team.None: return commonUniqueIdPool;
        case Team.Alpha: return playerAlphaUniqueIdPool;
        case Team.Bravo: return playerBravoUniqueIdPool;
      }
      return commonUniqueIdPool;
    }

    public int Spawn(Team team)
    {
      var idPool = this.GetUniqueIdPool(team);
      return idPool.Retrieve();
    }

    /// <summary>
    /// -1, the unassigned id, is ignored, so returning an entity that never got an id has no
    /// effect.
    /// </summary>
    public void ReturnToPool(int uid)
    {
      if (uid == -1)
      {
        return;
      }

      // Pools are checked Alpha, then Bravo, then shared; the first pool whose IsOwner accepts the
      // id takes it back, and an id no pool accepts triggers the assert.
      foreach (var each in this.pools)
      {
        if (each.IsOwner(uid))
        {
          each.Store(uid);
          return;
        }
      }
      
      Debug.Assert(false, "cannot find valid pool : " + uid);
    }
  }
}
