/*
 * Registers card sprites with the container. Each public CardSpriteConfig field on this installer
 * is found by reflection and bound as a Sprite, keyed by the string name of its EntityType.
 * CardSpriteTable is then bound as a single instance. Because fields are discovered at install
 * time, a new public CardSpriteConfig field is registered with no other change.
 */
using Assets.Game.Core;
using Assets.Game.Decks;
using System;
using UnityEngine;
using Zenject;
using System.Reflection;

namespace Assets.Game.Installers
{
  public class CardInstaller : MonoInstaller
  {
    [Header("Troops")]
    public CardSpriteConfig TroopBase01;
    public CardSpriteConfig TroopBase02;
    public CardSpriteConfig TroopBase03;
    public CardSpriteConfig TroopBase04;
    public CardSpriteConfig TroopBase05;
    public CardSpriteConfig TroopBase06;


    [Header("Spell")]
    public CardSpriteConfig Spell01;
    public CardSpriteConfig Spell02;
    public CardSpriteConfig Spell03;
    public CardSpriteConfig Spell04;
    public CardSpriteConfig Spell05;
    public CardSpriteConfig Spell06;


    public override void InstallBindings()
    {
      InstallCards();

      // CardSpriteTable is bound after the sprite bindings, and the container builds it only when
      // it is first resolved.
      Container.Bind<CardSpriteTable>().AsSingle();
    }

    private void InstallCards()
    {
      // Only public instance fields are scanned, and the Header attributes play no part in the
      // lookup.
      FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);

      foreach (var field in fields)
      {
        // The type comparison is exact, so a field whose type only derives from CardSpriteConfig
        // is not picked up.
        if (field.FieldType == typeof(CardSpriteConfig))
        {
          CardSpriteConfig config = field.GetValue(this) as CardSpriteConfig;
          // The id is the enum member name. Two configs with the same EntityType produce two
          // Sprite bindings under the same id.
          string id = config.EntityType.ToString();

          Container.Bind<Sprite>().WithId(id).FromInstance(config.CardSprite);
        }
      }
    }

    [Serializable]
    public class CardSpriteConfig
    {
      public EntityType EntityType;
      public Sprite CardSprite;
    }
  }
}
