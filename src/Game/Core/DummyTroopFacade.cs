/*
 * Implements ITroopFacade with empty bodies for every method and a null PinchTargetTr. Callers can
 * hold this object in place of a real troop facade and call any member without spawning effects or
 * playing sounds. The static Instance lets them all share one object.
 */
using Assets.Game.Effects;
using UnityEngine;


namespace Assets.Game.Core
{
   
   public class DummyTroopFacade : ITroopFacade
   {
      public static ITroopFacade Instance = new DummyTroopFacade();

      public DummyTroopFacade()
      {
      }

      public Transform PinchTargetTr
      {
         get
         {
            // Code reading PinchTargetTr through this class gets null rather than a transform.
            return null;
         }
      }

      public void OnDeath()
      {
      }

      public void OnDropLanding()
      {
      }

      public void PlayAttackSfx()
      {
      }

      public void PlayReadyCompleteSfx()
      {
      }

      public void PlaySpawnEffect()
      {
      }

      public void Clear()
      {
      }

      public void OnPick()
      {
      }

      public void SetEnable_ColorEffect( ActorColorType type, bool b )
      {
      }

      public void SetEnable_MoveEffect( bool b )
      {
      }

      public void PlayDeadSfx()
      {
      }

      public void InvokeAttackMotionEnd()
      {
      }

      public void StopAttackSfx()
      {
      }

      public void PlaySpawnVoice()
      {

      }

   }
}
