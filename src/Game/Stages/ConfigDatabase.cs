/*
 * Single shared instance of the stage database for config models. It can also check whether a
 * named config resource exists under the Stages path.
 */
using Assets.QuaneRio.Storages;
using Assets.QuaneRio.Utils;
using UnityEngine;

namespace Assets.Game.Stages
{
    class ConfigDatabase : BaseStageDatabase<ConfigModel, ConfigContainer>
    {
        public static readonly ConfigDatabase Instance;
        static ConfigDatabase()
        {
            Instance = new ConfigDatabase();
        }

        public bool Exists(string name)
        {
            var resource_path = CreateResourcePath(name);
            return connector.Exists(resource_path);
        }
    }
}
