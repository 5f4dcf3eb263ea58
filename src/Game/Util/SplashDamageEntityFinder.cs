/*
 * Collects the entities of one team that a splash centred at a ground point can reach: that team's
 * troops first, then its tower. An entity counts when it is non-null, on the given team, and not a
 * projectile or spell, and when its centre is within the radius plus its collider radius.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;

namespace Assets.Game.Util {
  public class SplashDamageEntityFinder {

    public SplashDamageEntityFinder() { }

    public void Find(WorldModel world, Team team, Vector3 pos, float radius, ref IList<Entity> ents) {
      Debug.Assert(team != Team.None);
      Debug.Assert(pos.y == 0);
      // Results are appended to ents, so the caller must pass an empty list and the splash centre
      // at y = 0.
      Debug.Assert(ents.Count == 0);
      // troop 찾기
      var troops = world.GetTroops(team);
      for (int i = 0; i < troops.Count; i++) {
        var found = IsSplashTarget(troops[i], team, pos, radius);
        if (found) {
          ents.Add(troops[i]);
        }
      }

      // tower 찾기
      var tower = world.KnownCache.GetTower(team);
      if (IsSplashTarget(tower,team,pos,radius)){
        ents.Add(tower);
      }
    }

    bool IsValidTarget(Entity ent, Team team) {
      if (ent == null) {
        return false;
      }
      if (ent.Team != team) {
        return false;
      }
      if (ent.Category == EntityCategory.Projectile) {
        return false;
      }
      if (ent.Category == EntityCategory.Spell) {
        return false;
      }
      return true;
    }


    bool IsSplashTarget(Entity target, Team team, Vector3 pos, float radius) {
      if (!IsValidTarget(target, team)) {
        return false;
      }
      var dir2 = (target.transform.position - pos).sqrMagnitude;
      var colliderRadius = target.PhysicsComponent.ColliderRadius;
      // Comparing squared distances avoids a square root: with radius 2 and collider radius 0.5,
      // the limit is 6.25, so a target 2.4 units away (5.76) is hit.
      var maxRange = radius + colliderRadius;
      var maxRange2 = maxRange * maxRange;
      if (dir2 > maxRange2) {
        return false;
      }
      return true;
    }
  }
}
