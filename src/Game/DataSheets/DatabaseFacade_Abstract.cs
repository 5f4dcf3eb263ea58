/*
 * A Unity component base that ties one persistent database, supplied by the subclass through
 * GetDatabase, to the scene lifecycle. Initialize runs from Awake and as Zenject's IInitializable.
 * It copies showLog to the database, loads it, mirrors the model into a serialized field and calls
 * OnSetUp. The database saves on application pause when saveWhenPause is set. It also saves on
 * destroy when saveWhenDestroy is set, after OnTearDown runs.
 */
using Assets.QuaneRio.Storages;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;


namespace Assets.Game.DataSheets
{

    public abstract class DatabaseFacade_Abstract<TModel> : BaseBehaviour, IInitializable 
        where TModel : class, IPersistentModel, new()
   {
      public bool saveWhenDestroy;

      public bool saveWhenPause = true;

      public bool showLog;

      [SerializeField]
      TModel model;




      protected abstract AbstractDatabase<TModel> GetDatabase();

      protected DatabaseFacade_Abstract()
      {}




      void Awake()
      {
         this.Initialize();
      }

      void OnDestroy()
      {
         this.dLog( "OnDestory - GameDatabaseFacade" );
         OnTearDown();

         if ( this.saveWhenDestroy )
         {
            this.Save();
         }
      }

      /// <summary>
      /// The pause flag is not checked, so resuming also saves when saveWhenPause is set.
      /// </summary>
      void OnApplicationPause( bool pause )
      {
         this.dLog( "OnApplicationPause - GameDatabaseFacade" );

         if ( this.saveWhenPause )
         {
            this.Save();
         }
      }




      protected virtual void OnSetUp()
      {
      }

      protected virtual void OnTearDown()
      {
      }



      // Get / Set

      [Show]
      public void Reset()
      {
         var db = this.GetDatabase();
         db.Reset();
      }

      [Show]
      public void Save()
      {
         var db = this.GetDatabase();
         db.Save();
      }

      /// <summary>
      /// Only Load refreshes the serialized model field; Reset and Save leave it as it was.
      /// </summary>
      [Show]
      public void Load()
      {
         var db = this.GetDatabase();
         db.Load();
         Debug.Assert( db.Model != null );

         // for serialization
         this.model = db.Model;
      }

      /// <summary>
      /// Returns the model captured by the last Load.
      /// </summary>
      public TModel GetModel()
      {
         return this.model;
      }




      // IInitializable
      public void Initialize()
      {
         var db = this.GetDatabase();

         db.ShowLog = this.showLog;

         Load();

         OnSetUp();
      }
   }
}
