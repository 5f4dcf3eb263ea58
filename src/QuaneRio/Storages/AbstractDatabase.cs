/*
 * Persists one model per subclass as an XML file in Unity's persistentDataPath, named after the
 * model type. Load must run first: it reads the file through ResourceDatabase, or builds a default
 * model and marks it dirty when the file is missing or reads back as null. Save writes only a
 * dirty model and then clears the flag, so edits must set Dirty to be stored. Reset replaces the
 * content with defaults and saves, and DestroyDB removes the file while leaving the in-memory
 * model alone.
 */
using System.IO;
using UnityEngine;

namespace Assets.QuaneRio.Storages
{
	/// <summary>
	/// Does not sync with server!
	/// </summary>
    public abstract class AbstractDatabase<TModel> : IDatabase
        where TModel : class, IPersistentModel, new ()
    {
        private TModel model;
        protected readonly ResourceDatabase<TModel> db;
        private string shortTypeName;
        private string fileName;

        public AbstractDatabase()
        	: base()
        {
            // The format is fixed to XML here, which also makes FileName end in ".xml".
            db = new ResourceDatabase<TModel> (SaveFormat.Xml);
        }

        public TModel Model
        {
            get { return model; }
            set { model = value; }
        }

        public bool ShowLog
        {
            get { return db.ShowLog; }
            set { db.ShowLog = value; }
        }

        /// <summary>
        /// Saves only modified model
        /// </summary>
        public virtual void Save()
        {
            if (model == null)
            {
                db.SaveToPath(CreatePath(), model);
            }
            else if (model.Dirty)
            {
                // Dirty is cleared only after the write returns, so if SaveToPath throws, the
                // model stays dirty and the next Save tries again.
                db.SaveToPath(CreatePath(), model);
                model.Dirty = false;
            }
        }

        public void Load()
        {
            try
            {
                // path of the database
                string path = CreatePath();

                // A missing file raises FileNotFoundException from the serializer, and a file that
                // reads back as null is turned into BrokenDatabaseException below. Both reach the
                // catch blocks, and any other exception reaches the caller.
                db.LoadFromPath(path, out model);
                if (model == null)
                {
                    string message =
                        string.Format(
                        "{0} is broken, create new one", path);
                    throw new BrokenDatabaseException(message);
                }
                // The freshly read content matches the file, so nothing needs writing until it
                // changes.
                model.Dirty = false;
                model.OnLoad();
            }
            catch (BrokenDatabaseException e)
            {
                Fabric.Crashlytics.Crashlytics.RecordCustomException("AbstractDatabase", "saved database is broken", e.StackTrace);
                CreateNewModel(e);
            }
            catch (FileNotFoundException e)
            {
                CreateNewModel(e);
            }
        }

        private void CreateNewModel(System.Exception e)
        {
            model = GetDefaultValue();
            // Marked dirty so the next Save writes the defaults to disk, creating the file.
            model.Dirty = true;
            model.OnLoad();
            Debug.Log(e.Message);
            Debug.LogFormat("{0} DB not exist now", ShortTypeName);
        }

        /// <summary>
        /// It doesn't check existence of the folder
        /// </summary>
        /// <returns>Path of Database</returns>
        private string CreatePath()
        {
            string folder = UnityEngine.Application.persistentDataPath;
            return Path.Combine(folder, FileName);
        }

        protected TModel GetDefaultValue()
        {
            var model = new TModel();
            model.FillDefaultValue();
            return model;
        }

        /// <summary>
        /// remove all model and sets to default.
        /// </summary>
        // 모델을 재설정한 뒤 저장.
        public virtual bool Reset()
        {
            // Model must already be set by Load, since OverWrite is called on it. Save then writes
            // only if the model ends up dirty after the overwrite.
            bool result = Model.OverWrite(GetDefaultValue());
            Save();
            Debug.LogFormat("{0} Database Reset!", ShortTypeName);
            return result;
        }

        /// <summary>
        /// delete local data
        /// </summary>
        public bool DestroyDB()
        {
            // path of the database
            string path = CreatePath();
            // File.Delete does not throw when the file is absent, so this returns true either way.
            File.Delete(path);
            Debug.LogFormat("{0} Destroy DB!", ShortTypeName);
            return true;
        }

        public string ShortTypeName
        {
            get
            {
                if (shortTypeName == null)
                {
                    // Keeps the text after the last dot, so a model type Game.Data.Settings gives
                    // "Settings". The result is cached after the first call.
                    string[] typeNames = typeof(TModel).ToString().Split('.');
                    shortTypeName = typeNames[typeNames.Length - 1];
                }
                return shortTypeName;
            }
        }

        public string FileName
        {
            get
            {
                // Computed once and cached, so changing db.Format afterwards does not rename the
                // file.
                if (fileName == null)
                {
                    // extension
                    string postfix = ".db";
                    if (db.Format == SaveFormat.Xml)
                    {
                        postfix = ".xml";
                    }
                    fileName = ShortTypeName + postfix;
                }
                return fileName;
            }
        }
    }

}
