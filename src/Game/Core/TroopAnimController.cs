/*
 * Drives a troop's Animator through an AnimatorBinder and maps each troop action to a fixed
 * animator name. One of the two Initialize overloads must run before any Set method, because
 * binder is null until then. The actions that take `immediate`, and Pick, Knockback and Idle, call
 * PlayFromFirstFrame. Dead, Attack, Stop, Win and Lose are always fired with SetTrigger.
 */
using Assets.QuaneRio.Utils;
using UnityEngine;


namespace Assets.Game.Core
{
   public class TroopAnimController : ITroopAnimController
   {
      AnimatorBinder binder;

      Animator animator;

      /// <summary>
      /// Public so other code can refer to the same names that SetWin and SetLose pass as triggers.
      /// </summary>
      public const string WinStateName = "Win";
      public const string LoseStateName = "Lose";

      public TroopAnimController()
      {
      }



      /// <summary>
      /// Reuses the actor's existing binder and takes the animator from it rather than building a
      /// new binder.
      /// </summary>
      public TroopAnimController Initialize( Actor actor )
      {
         this.binder = actor.AnimatorBinder;
         this.animator = this.binder.Animator;
         return this;
      }

      /// <summary>
      /// Wraps the given Animator in a new binder; both overloads return this so they can be
      /// chained after construction.
      /// </summary>
      public TroopAnimController Initialize( Animator anim )
      {
         this.binder = new AnimatorBinder( anim );
         this.animator = anim;
         return this;
      }

      public bool IsBlank
      {
         get
         {
            // True before Initialize runs, or when the Animator passed in (or the binder's
            // Animator) was null.
            return this.animator == null;
         }
      }




      // Reentrant Calls

      public void SetPick()
      {
         this.binder.PlayFromFirstFrame( "Pick" );
      }

      public void SetDrop( bool immediate )
      {
         var s = "Drop";
         // immediate sends "Drop" to PlayFromFirstFrame; otherwise the same name is set as a
         // trigger.
         if ( immediate )
         {
            this.binder.PlayFromFirstFrame( s );
         }
         else
         {
            this.binder.SetTrigger( s );
         }
      }

      public void SetDead()
      {
         this.binder.SetTrigger( "isDead" );
      }

      public void SetAttack()
      {
         this.binder.SetTrigger( "Attack" );
      }

      public void SetRun( bool immediate )
      {
         var s = "Walk";
         if ( immediate )
         {
            this.binder.PlayFromFirstFrame( s );
         }
         else
         {
            this.binder.SetTrigger( s );
         }         
      }

      public void SetStop()
      {
         this.binder.SetTrigger( "Stop" );
      }

      public void SetWin()
      {
         this.binder.SetTrigger( TroopAnimController.WinStateName );
      }

      public void SetLose()
      {
         this.binder.SetTrigger( TroopAnimController.LoseStateName );
      }

      /// <summary>
      /// Unlike most actions, this one never uses a trigger.
      /// </summary>
      public void SetKnockback()
      {
         var s = "Knockback";
         this.binder.PlayFromFirstFrame( s );
      }


      /// <summary>
      /// Called at game starts
      /// </summary>
      public void SetInitialIdle()
      {
         this.binder.PlayFromFirstFrame( "Idle" );
      }

   }
}
