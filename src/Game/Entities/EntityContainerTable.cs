/*
 * Creates one container GameObject for each combination of player or opponent side and entity kind
 * (tower, troop, projectile, spell), optionally parented under a given object. Each kind gets a
 * three-slot lookup array indexed directly by the integer value of a Team. Slot 0 is null, slot 1
 * holds the player container and slot 2 the opponent container, so the getters are plain array
 * reads.
 */
namespace Assets.Game.Entities
{
  using Assets.QuaneRio.Extensions;
  using Assets.Game.Core;

  using UnityEngine;
  
  public class EntityContainerTable
  {
    private readonly GameObject opponentProjectileContainer;
    private readonly GameObject opponentSpellContainer;
    private readonly GameObject opponentTowerContainer;
    private readonly GameObject opponentTroopContainer;
    private readonly GameObject playerProjectileContainer;
    private readonly GameObject playerSpellContainer;
    private readonly GameObject playerTowerContainer;
    private readonly GameObject playerTroopContainer;
    private readonly GameObject[] towerContainers;
    private readonly GameObject[] troopContainers;
    private readonly GameObject[] projectileContainers;
    private readonly GameObject[] spellContainers;
    
    public EntityContainerTable(GameObject parent)
    {
      this.playerTowerContainer = new GameObject("PlayerTowers");
      this.playerTroopContainer = new GameObject("PlayerTroops");
      this.playerProjectileContainer = new GameObject("PlayerProjectiles");
      this.playerSpellContainer = new GameObject("PlayerSpells");

      this.opponentTowerContainer = new GameObject("OpponentTowers");
      this.opponentTroopContainer = new GameObject("OpponentTroops");
      this.opponentProjectileContainer = new GameObject("OpponentProjectiles");
      this.opponentSpellContainer = new GameObject("OpponentSpells");

      var containers
        = new GameObject[]
            {
              this.playerTowerContainer,
              this.playerTroopContainer,
              this.playerProjectileContainer,
              this.playerSpellContainer,
              this.opponentTowerContainer,
              this.opponentTroopContainer,
              this.opponentProjectileContainer,
              this.opponentSpellContainer
            };
      
      // With a null parent, the eight containers stay at the scene root.
      if (parent != null)
      {
        foreach (var eachContainer in containers)
        {
          eachContainer.SetParent(parent);
        }
      }
      
      // Any Team whose integer value is 0 gets null from the getters; a value below 0 or above 2
      // throws an index error.
      this.towerContainers = new[]{ null, this.playerTowerContainer, this.opponentTowerContainer };
      this.troopContainers = new[]{ null, this.playerTroopContainer, this.opponentTroopContainer };
      this.projectileContainers= new[]{ null, this.playerProjectileContainer, this.opponentProjectileContainer };
      this.spellContainers = new[]{ null, this.playerSpellContainer, this.opponentSpellContainer };
      Debug.Assert(true);
      Debug.Assert(true);
      Debug.Assert(true);
    }

    /// <summary>
    /// The cast to int is the array index, so this mapping depends on the Team enum's numeric
    /// values.
    /// </summary>
    public GameObject GetTroopContainer(Team t)
    {
      return this.troopContainers[(int)t];
    }

    public GameObject GetTowerContainer(Team t)
    {
      return this.towerContainers[(int)t];
    }
    
    public GameObject GetProjectileContainer(Team t)
    {
      return this.projectileContainers[(int)t];
    }
    
    public GameObject GetSpellContainer(Team t)
    {
      return this.spellContainers[(int)t];
    }
  }
}
