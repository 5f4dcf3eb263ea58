/*
 * Tracks the single main tower of each team so it can be fetched directly by team. Register stores
 * only tower-category entities with team Alpha or Bravo and asserts that the slot was empty;
 * UnRegister clears whichever slot holds the given entity.
 */
namespace Assets.Game.Entities
{
  using Assets.Game.Core;
  using UnityEngine;

  public class EntityCache
  {
    private Actor towerMainAlpha;
    private Actor towerMainBravo;

    public EntityCache()
    {

    }

    public Actor TowerMainAlpha { get { return this.towerMainAlpha; } }
    
    public Actor TowerMainBravo { get { return this.towerMainBravo; } }
    
    public Actor GetTower(Team team)
    {
      switch (team)
      {
        case Team.Alpha: return this.TowerMainAlpha;
        case Team.Bravo: return this.TowerMainBravo;  
      }
      return null;
    }

    /// <summary>
    /// Compares against both slots, so it works for any entity; non-towers match neither slot and
    /// nothing changes.
    /// </summary>
    public void UnRegister(Entity ent)
    {
      this.RemoveCacheRow(ref towerMainAlpha, ent);
      this.RemoveCacheRow(ref towerMainBravo, ent);
    }

    public void Register(Entity ent)
    {
      // Registration needs an assigned id; entities with team None are not cached.
      Debug.Assert(ent.UniqueID != -1);
      if (ent.Category == EntityCategory.Tower)
      {
        if (ent.Team == Team.Alpha)
        {
          this.RegisterCacheRow(ref towerMainAlpha, ent);
        }
        else if (ent.Team == Team.Bravo)
        {
          this.RegisterCacheRow(ref towerMainBravo, ent);
        }
        else
        {
          // nothing to do
        }
      }
      else
      {
        // nothing to do
      }
    }


    private bool RemoveCacheRow(ref Entity row, Entity ent)
    {
      if (row == ent)
      {
        row = null;
        return true;
      }
      return false;
    }

    private bool RemoveCacheRow(ref Actor row, Entity ent)
    {
      if (row == ent)
      {
        row = null;
        return true;
      }
      return false;
    }

    private void RegisterCacheRow(ref Entity row, Entity ent)
    {
      Debug.Assert(row == null, "already cache registered!");
      row = (Entity)ent;
    }

    private void RegisterCacheRow(ref Actor row, Entity ent)
    {
      Debug.Assert(row == null, "already cache registered!");
      // The as cast stores null when the tower entity is not an Actor, leaving the slot free for a
      // later registration.
      row = ent as Actor;
    }
  }
}
