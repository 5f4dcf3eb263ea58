/*
 * Creates one OptionDatabase and registers it with DatabaseManager under the key "Option" when the
 * type's static fields are initialized.
 */
using Assets.QuaneRio.Storages;
using UnityEngine;

namespace Assets.Game.Options
{
    public class OptionDatabase : AbstractDatabase<OptionModel>
    {
        public const string Key = "Option";

        public static OptionDatabase Instance;

        private static bool Initialize()
        {
            Instance = new OptionDatabase();
            DatabaseManager.Instance.Register(Key, Instance);
            return true;
        }

        /// <summary>
        /// Exists only to run Initialize during static initialization; its value is always true.
        /// </summary>
        private static readonly bool initialized = Initialize();
    }
}
