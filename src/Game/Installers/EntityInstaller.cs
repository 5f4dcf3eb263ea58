/*
 * Registers entity prefabs with the container by reflection: every public EntityConfig field on
 * this installer becomes a transient Entity binding. The binding id is the name of the field's
 * EntityType, and the source is a prefab loaded from its Resources path. Each resolve by that id
 * instantiates a new copy of the prefab and returns its Entity component. A config with an empty
 * path is skipped and reported through dLog, so a slot can stay blank in the inspector without
 * stopping installation.
 */
using System;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

using Assets.QuaneRio;

using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Sounds;

namespace Assets.Game.Installers {
  // 게임 내 엔티티 프리팹 인스톨러
  public class EntityInstaller : BaseInstaller {
    /// <summary>
    /// Code never names these fields; InstallEntityPrefabs finds them by type. A new slot needs
    /// only another public EntityConfig field, and renaming a field changes no binding id.
    /// </summary>
    [Header("Towers - Player")]
    public EntityConfig Tower01;

    [Header("Towers - Opponent")]
    public EntityConfig TowerOpponent01;
    public EntityConfig TowerOpponent02;
    public EntityConfig TowerOpponent03;
    public EntityConfig TowerOpponent04;

    [Header("Troops - Player")]
    public EntityConfig TroopBase01;
    public EntityConfig TroopBase02;
    public EntityConfig TroopBase03;
    public EntityConfig TroopBase04;
    public EntityConfig TroopBase05;
    public EntityConfig TroopBase06;

    [Header("Troops - Opponent")]
    public EntityConfig TroopOpponentMinion01;
    public EntityConfig TroopOpponentMinion02;
    public EntityConfig TroopOpponentMinion03;
    public EntityConfig TroopOpponentMinion04;
    public EntityConfig TroopOpponentMinion05;
    public EntityConfig TroopOpponentMinion06;
    public EntityConfig TroopOpponentMinion07;
    public EntityConfig TroopOpponentMinion08;
    public EntityConfig TroopOpponentMinion09;
    public EntityConfig TroopOpponentMinion10;
    public EntityConfig TroopOpponentBoss01;
    public EntityConfig TroopOpponentBoss02;
    public EntityConfig TroopOpponentBoss03;
    public EntityConfig TroopOpponentBoss04;
    public EntityConfig TroopOpponentBoss05;
    public EntityConfig TroopOpponentBoss06;
    public EntityConfig TroopOpponentBossReal01;
    public EntityConfig TroopOpponentBossReal02;
    public EntityConfig TroopOpponentBossReal03;

    [Header("Projectile")]
    public EntityConfig Projectile01;
    public EntityConfig Projectile02;
    public EntityConfig Projectile03;
    public EntityConfig Projectile04;
    public EntityConfig Projectile05;
    public EntityConfig Projectile06;
    public EntityConfig Projectile07;
    public EntityConfig Projectile08;
    public EntityConfig Projectile09;
    public EntityConfig Projectile10;
    public EntityConfig Projectile11;
    public EntityConfig Projectile12;
    public EntityConfig Projectile13;
    public EntityConfig Projectile14;
    public EntityConfig Projectile15;
    public EntityConfig Projectile16;
    public EntityConfig Projectile17;
    public EntityConfig Projectile18;
    public EntityConfig Projectile19;
    public EntityConfig Projectile20;
    public EntityConfig Projectile21;

    [Header("Spell")]
    public EntityConfig Spell01;
    public EntityConfig Spell02;
    public EntityConfig Spell03;
    public EntityConfig Spell04;
    public EntityConfig Spell05;
    public EntityConfig Spell06;

    /// <summary>
    /// One inspector slot: prefabPath is a Resources path, and EntityType gives the binding id, so
    /// it must not be None.
    /// </summary>
    [Serializable]
    public class EntityConfig {
      public string prefabPath;
      public EntityType EntityType;
    }

    public override void InstallBindings() {
      InstallEntityPrefabs();
    }

    void InstallEntityPrefabs() {
      // GetType gives the runtime type, so public EntityConfig fields of a subclass count too.
      // Field order does not matter because each binding stands alone.
      var fields = this.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance );
      foreach( var field in fields ) {
        if( field.FieldType == typeof( EntityConfig ) ) {
          var config = field.GetValue( this ) as EntityConfig;
          Debug.Assert( config.EntityType != EntityType.None, "entity type is not defined?" );

          // The id is the enum member's name. Two configs with the same EntityType would therefore
          // bind twice under one id, and a single resolve of that id could no longer pick one.
          string Eid = config.EntityType.ToString();
          if( config.prefabPath != null && config.prefabPath != string.Empty ) {
            dLog( "register entity prefab : " + Eid );
            Container.Bind<Entity>().WithId( Eid ).FromComponentInNewPrefabResource( config.prefabPath ).AsTransient();
          } else {
            dLog( "cannot register null prefab : " + Eid );
          }
        }
      }
    }
  }
}
