/*
 * A component that gives a troop its effects and sounds. Awake caches the Actor and the custom
 * attack-event receivers. The Zenject-injected Construct fetches effect pools by prefab name,
 * instantiates and parents the move-effect particles, and finds the color effect. The event
 * methods read the actor's position and TroopEntryWrapper, pick clips from AudioClipRegistry and
 * play them through the SFX service. Attack sound handles are kept so StopAttackSfx can stop them.
 * A coroutine started on enable waits for the actor and then runs Tick every frame.
 */
using Assets.Game.Effects;
using Assets.Game.Sounds;
using Assets.Game.Sounds.Channels;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Assets.Game.Installers.Sounds;
using Assets.QuaneRio.Extensions;
using Assets.Game.Entities;

namespace Assets.Game.Core
{

   /// <summary>
   /// The inspector categories match field names by regex prefix, so renaming a field moves it out
   /// of its group.
   /// </summary>
   [System.Serializable]
   [DefineCategory("dead", Pattern = "^dead_")]
   [DefineCategory("rage", Pattern = "^rage_")]
   [DefineCategory("heal", Pattern = "^heal_")]
   [DefineCategory("move effect", Pattern = "^moveEffect")]
   [DefineCategory("drop", Pattern = "^drop_")]
   [DefineCategory("spawn", Pattern = "^spawn_")]
   public class TroopFacade : BaseBehaviour, ITroopFacade
   {
      /// <summary>
      /// Only this prefab's name is used: it is the key for the pool that Construct fetches.
      /// </summary>
      [SerializeField]
      GameObject dead_effectPrefab;
      // Pool
      EffectPool dead_pool;

      // Move effect
      [SerializeField]
      GameObject moveEffectPrefab;
      /// <summary>
      /// Parent for the instantiated move effect; Construct falls back to this object's transform
      /// when it is unset.
      /// </summary>
      [SerializeField]
      Transform moveEffectTr;

      /// <summary>
      /// Instance created in Construct and its particle wrapper; both stay null without a prefab,
      /// which is why the methods check moveEffect_cps before use.
      /// </summary>
      GameObject moveEffect;
      CombinedParticleSystem moveEffect_cps;

      // Drop effect
      public GameObject drop_effectPrefab;
      /// <summary>
      /// Stays null when drop_effectPrefab is unset, and OnDropLanding then skips the effect.
      /// </summary>
      EffectPool drop_effectPool;
      /// <summary>
      /// Uniform factor applied to the spawned drop effect's children, e.g. 1.5 gives (1.5, 1.5,
      /// 1.5).
      /// </summary>
      public float drop_scale = 1f;

      // Spawn effect
      public GameObject spawn_effectPrefab;
      EffectPool spawn_effectPool;
      public float spawn_scale = 1f;

      // Color effect
      ActorColorEffect blinkEffect;

      Actor actor;

      /// <summary>
      /// Optional override; PinchTargetTr returns this object's own transform when it is unset.
      /// </summary>
      public Transform _pinchTargetTr;

      /// <summary>
      /// Filled in Awake with every matching component on the same GameObject.
      /// </summary>
      ICustomAttackEventReceiver[] customAttackEventReceivers;



      #region Sound

      /// <summary>
      /// Handle from OnEnable, kept so OnDisable stops that exact coroutine.
      /// </summary>
      Coroutine tickCoroutine;
      /// <summary>
      /// Handles from the latest PlayAttackSfx call; each call overwrites them, and StopAttackSfx
      /// stops and clears them.
      /// </summary>
      ISpawnableSoundEffect sfx_attack_base;
      ISpawnableSoundEffect sfx_attack_voice;

      #endregion


      /// <summary>
      /// Does nothing when no move-effect prefab was set.
      /// </summary>
      public void SetEnable_MoveEffect( bool b )
      {
         if( this.moveEffect_cps == null )
         {
            return;
         }

         if( b )
         {
            this.moveEffect_cps.Play();
         }
         else
         {
            this.moveEffect_cps.Stop();
         }
      }

      public Transform PinchTargetTr
      {
         get
         {
            if( this._pinchTargetTr == null )
            {
               return this.transform;
            }
            return this._pinchTargetTr;
         }
      }




      /// <summary>
      /// Pools are looked up by prefab name. The drop and spawn lookups assert that a pool was
      /// found; the dead-effect lookup does not.
      /// </summary>
      [Inject]
      public void Construct( EffectPoolGroup poolgroup )
      {
         if( this.dead_effectPrefab != null )
         {
            this.dead_pool = poolgroup.GetPool( this.dead_effectPrefab.name );
         }

         if( this.moveEffectPrefab != null )
         {
            // Each troop gets its own move-effect instance rather than one from a pool.
            this.moveEffect = Instantiate( this.moveEffectPrefab ) as GameObject;
            this.moveEffect_cps = CombinedParticleSystem.FromGameObject( this.moveEffect );

            var parentTr = this.moveEffectTr;
            if( parentTr == null ) parentTr = this.transform;

            this.moveEffect.SetParent( parentTr );
            // Placed at the parent's origin after parenting.
            this.moveEffect.transform.localPosition = Vector3.zero;
         }

         // Drop
         if( this.drop_effectPrefab != null )
         {
            var poolName = this.drop_effectPrefab.name;
            this.drop_effectPool = poolgroup.GetPool( poolName );
            Debug.Assert( this.drop_effectPool != null );
         }

         // Spawn
         if( this.spawn_effectPrefab != null )
         {
            var poolName = this.spawn_effectPrefab.name;
            this.spawn_effectPool = poolgroup.GetPool( poolName );
            Debug.Assert( this.spawn_effectPool != null );
         }

         // Color effect
         this.blinkEffect = GetComponent<ActorColorEffect>();
      }

      void Awake()
      {
         // Every event method below reads this.actor, so it must be set before any of them runs.
         this.actor = this.gameObject.MustGetComponent<Actor>();
         this.customAttackEventReceivers = this.gameObject.GetComponents<ICustomAttackEventReceiver>();
      }




      #region premitive methods

      /// <summary>
      /// Restarts the move particles and resets the color effect.
      /// </summary>
      public void Clear()
      {
         if( this.moveEffect != null )
         {
            this.moveEffect_cps.Play();
         }

         if( this.blinkEffect != null )
         {
            this.blinkEffect.Reset();
         }
      }


      #endregion






      void OnEnable()
      {
         this.tickCoroutine = StartCoroutine( this.BeginTroopFacadeTick() );
      }

      void OnDisable()
      {
         StopCoroutine( this.tickCoroutine );
      }


      /// <summary>
      /// The first loop waits one frame at a time until an actor is present; then Tick runs once
      /// per frame until OnDisable stops the coroutine.
      /// </summary>
      System.Collections.IEnumerator BeginTroopFacadeTick()
      {
         while( !CheckTickCoroutineCondition() )
         {
            yield return null;
         }

         while( true )
         {
            this.Tick();
            yield return null;
         }
      }

      bool CheckTickCoroutineCondition()
      {
         if( this.actor == null )
         {
            return false;
         }

         return true;
      }

      void Tick()
      {
      }





      #region Triggered Sounds

      /// <summary>
      /// Uses the actor's hit position, not its transform. Spawns the dead effect when a pool
      /// exists, plays the Characters.screw clip, and stops the move particles.
      /// </summary>
      public void OnDeath()
      {
         var worldpos = this.actor.GetAnyHitPosition();

         var pool = this.dead_pool;
         if( pool != null )
         {
            var effect = pool.Spawn( worldpos );
         }

         var clip = AudioClipRegistry.Instance.Characters.screw;
         if( clip != null )
         {
            SFXServiceLocator.GetService().Play_CombatSfx( clip, worldpos );
         }

         if ( this.moveEffect_cps != null )
         {
            moveEffect_cps.Stop();
         }
      }

      /// <summary>
      /// Plays two high-priority clips at the actor's position, the troop's dead clip and the
      /// voice's die clip, and skips either one when it is null.
      /// </summary>
      public void PlayDeadSfx()
      {
         var sfx = SFXServiceLocator.GetService();
         var audioType = this.actor.TroopEntryWrapper.audio;
         AudioClip clip = null;

         // Attack ...
         clip = AudioClipRegistry.Instance.Troops.Clips( audioType ).dead;
         if( clip != null )
         {
            var worldpos = this.actor.transform.position;
            sfx.Play_CombatSfxHighPriority( clip, worldpos );
         }

         // Character ...
         var voiceClips = AudioClipRegistry.Instance.GetVoiceClips( audioType );
         clip = voiceClips.die;
         if( clip != null )
         {
            var worldpos = this.actor.transform.position;
            sfx.Play_CombatSfxHighPriority( clip, worldpos );
         }
      }




      /// <summary>
      /// Plays the base attack clip through Play_CombatSfx and a voice from the channel for this
      /// audio type. The voice plays only when the AttackVoiceChannelGroup instance exists.
      /// </summary>
      public void PlayAttackSfx()
      {
         var sfx = SFXServiceLocator.GetService();
         var audioType = this.actor.TroopEntryWrapper.audio;
         AudioClip clip = null;
         Vector3 worldpos = this.actor.transform.position;

         // Attack ...
         clip = AudioClipRegistry.Instance.Troops.Clips( audioType ).attack;
         if( clip != null )
         {
            this.sfx_attack_base = sfx.Play_CombatSfx( clip, worldpos );
         }

         // Character ...
         var group = AttackVoiceChannelGroup.Instance;
         if( group != null )
         {
            var bc = group.GetChannel( audioType );
            this.sfx_attack_voice = bc.PlayAt( worldpos );
         }
      }

      /// <summary>
      /// Each handle is nulled after Stop, so a second call finds nothing to stop.
      /// </summary>
      public void StopAttackSfx()
      {
         if( this.sfx_attack_base != null )
         {
            this.sfx_attack_base.Stop();
            this.sfx_attack_base = null;
         }

         if( this.sfx_attack_voice != null )
         {
            this.sfx_attack_voice.Stop();
            this.sfx_attack_voice = null;
         }
      }

      /// <summary>
      /// Plays the troop's initial clip at normal, not high, priority.
      /// </summary>
      public void PlayReadyCompleteSfx()
      {
         var sfx = SFXServiceLocator.GetService();
         var audioType = this.actor.TroopEntryWrapper.audio;
         AudioClip clip = null;

         // Attack ...
         clip = AudioClipRegistry.Instance.Troops.Clips( audioType ).initial;
         if( clip != null )
         {
            var worldpos = this.actor.transform.position;
            sfx.Play_CombatSfx( clip, worldpos );
         }
      }

      public void SetEnable_ColorEffect( ActorColorType type, bool b )
      {
         if ( this.blinkEffect == null )
         {
            return;
         }

         if ( b )
         {
            // Enabling adds the color type with int.MaxValue as its second argument; disabling
            // removes that type.
            this.blinkEffect.Add( type, int.MaxValue );
         }
         else
         {
            this.blinkEffect.Remove( type );
         }
      }
      #endregion

      /// <summary>
      /// Spawns the drop effect at the actor's position, scaled by drop_scale. Then plays a landing
      /// clip chosen by the troop's weight, which is Light when the data row left weight empty.
      /// </summary>
      public void OnDropLanding()
      {
         // Effect
         var pos = this.actor.transform.position;
         if ( this.drop_effectPool != null )
         {
            var effect = this.drop_effectPool.Spawn( pos );
            var v = this.drop_scale;
            var scale = new Vector3( v, v, v );
            effect.SetChildrenScale(scale);
         }

         // Sound
         var weight = this.actor.TroopEntryWrapper.weight;
         var clip = AudioClipRegistry.Instance.Characters.GetLandClip( weight );
         if ( clip != null )
         {
            SFXServiceLocator.GetService().Play_CombatSfxHighPriority( clip, pos );
         }
      }


      /// <summary>
      ///  appear 
      /// </summary>
      public void PlaySpawnEffect()
      {
         if ( spawn_effectPool == null )
         {
            return;
         }

         var pos = this.actor.transform.position;
         // The effect is placed at height 0, e.g. an actor at (3, 2, 5) gets the effect at (3, 0,
         // 5).
         pos.y = 0;

         var effect = this.spawn_effectPool.Spawn( pos );
         var v = this.spawn_scale;
         var scale = new Vector3( v, v, v );
         effect.SetChildrenScale( scale );
      }

      /// <summary>
      /// Picking notifies the same receivers as the end of an attack motion.
      /// </summary>
      public void OnPick()
      {
         this.InvokeAttackMotionEnd();
      }

      public void InvokeAttackMotionEnd()
      {
         if ( this.customAttackEventReceivers == null )
         {
            return;
         }

         foreach( var receiver in this.customAttackEventReceivers )
         {
            receiver.OnAttackMotionEnd();
         }
      }
      public void PlaySpawnVoice()
      {
         var sfx = SFXServiceLocator.GetService();
         var audioType = this.actor.TroopEntryWrapper.audio;
         AudioClip clip = null;

         // Returns with no sound when the actor reports that the spawn voice is not playable; this
         // check comes after the service and audio type are fetched.
         if( !this.actor.IsSpawnVoicePlayable )
         {
            return;
         }

         // Character ...
         var voiceClips = AudioClipRegistry.Instance.GetVoiceClips( audioType );
         clip = voiceClips.startmove;
         if( clip != null )
         {
            var worldpos = this.actor.transform.position;
            sfx.Play_CombatSfxHighPriority( clip, worldpos );
         }
      }
   }
}
