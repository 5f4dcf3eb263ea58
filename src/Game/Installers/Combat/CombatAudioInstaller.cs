/*
 * Registers combat audio channels built from prefabs. It binds one unnamed VoiceChannel and one
 * VoiceChannel per TroopAudioType value, and each resolve of these creates a new prefab instance.
 * AttackVoiceChannelGroup and MeleeHitChannel are bound as single shared instances.
 */
using UnityEngine;
using Zenject;
using Assets.Game.Sounds.Channels;
using Assets.Game.Core;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Combat
{
  internal class CombatAudioInstaller : MonoInstaller
  {
    public VoiceChannel defaultVoiceChannelPrefab;

    public AttackVoiceChannelGroup attackVoiceChannelGroupPrefab;

    public MeleeHitChannel meleeHitChannelPrefab;

    public override void InstallBindings()
    {

      Container.Bind<VoiceChannel>()
        .FromComponentInNewPrefab(defaultVoiceChannelPrefab)
        .AsTransient();

      // Every TroopAudioType member gets its own channel binding. The id is the member's ToString,
      // so a consumer asks for it WithId using that same name.
      foreach(TroopAudioType type in EnumExtensions<TroopAudioType>.All)
      {
        string id = type.ToString();

        Container.Bind<VoiceChannel>()
          .WithId(id)
          .FromComponentInNewPrefab(defaultVoiceChannelPrefab)
          .AsTransient();
      }

      Container.Bind<AttackVoiceChannelGroup>()
        .FromComponentInNewPrefab(attackVoiceChannelGroupPrefab)
        .AsSingle();

      // Registering the group as IInitializable makes Zenject call its Initialize once the
      // container has been built.
      Container.Bind<IInitializable>()
        .To<AttackVoiceChannelGroup>()
        .FromComponentInNewPrefab(attackVoiceChannelGroupPrefab)
        .AsSingle();

      Container.Bind<MeleeHitChannel>()
        .FromComponentInNewPrefab(meleeHitChannelPrefab)
        .AsSingle();
    }
  }
}
