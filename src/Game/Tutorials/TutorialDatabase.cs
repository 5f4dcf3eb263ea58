/*
 * Creates the one tutorial database and registers it with DatabaseManager under the "Tutorial"
 * key.
 */
using UnityEngine;

using Assets.QuaneRio.Utils;
using Assets.QuaneRio.Storages;

namespace Assets.Game.Tutorials
{
    class TutorialDatabase : AbstractDatabase<TutorialModel>
    {
        public const string Key = "Tutorial";
        public static TutorialDatabase Instance;

        public TutorialDatabase() : base()
		{
        }

        static private bool Initialize()
        {
            Instance = new TutorialDatabase();
            DatabaseManager.Instance.Register(Key, Instance);

            return true;
        }

        /// <summary>
        /// Initializing this static field runs Initialize, so the database is created and
        /// registered when the type's static fields are set up, before Instance is read.
        /// </summary>
        static readonly bool initialized = Initialize();
    }
}
