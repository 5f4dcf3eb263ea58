/*
 * Scriptable-object holder for one stage's config model. It exposes the model to the config
 * database through get and set, and routes the base container's XML load and save through that
 * database.
 */
using Assets.QuaneRio.Storages;
using Assets.QuaneRio.Utils;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Stages
{
    class ConfigContainer : BaseContainer, IResourceScriptableObjectConnectable<ConfigModel>
    {
        [SerializeField]
        ConfigModel model;

        public static string MakeName(string name)
        {
            // Stage01 becomes Stage01_Config.
            return name + "_Config";
        }

        public ConfigModel GetModel()
        {
            return this.model;
        }

        public void SetModel(ConfigModel m)
        {
            this.model = m;
        }

        protected override void LoadDumpDataCommon()
        {
            var db = ConfigDatabase.Instance;
            // Load takes the container by ref, and this cannot be passed by ref inside a class, so
            // a local copy of the reference is used.
            ConfigContainer con = this;
            db.Load(con.XmlFilePath, ref con);
        }

        protected override void SaveDumpDataCommon()
        {
            var db = ConfigDatabase.Instance;
            ConfigContainer con = this;
            db.Save(con.XmlFilePath, con);
        }
    }
}
