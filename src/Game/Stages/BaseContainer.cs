/*
 * Base for assets that dump their data to, and load it from, an XML file named after the asset.
 * Subclasses supply the actual load and save. The public methods run them and can optionally
 * refresh the editor asset database, and two inspector buttons call them with refresh on.
 */
using Assets.QuaneRio.Storages;
using Assets.QuaneRio.Utils;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Stages
{
    [DefineCategory("", new string[0], AlwaysHideHeader = false, ForceExpand = true)]
    public abstract class BaseContainer : BaseScriptableObject
    {
        public string XmlFileName
        {
            get
            {
                // An asset named Stage01 gives Stage01-dump.xml.
                var filename = string.Format("{0}-dump.xml", this.name);
                return filename;
            }
        }

        public string XmlFilePath
        {
            get
            {
                // No folder is prepended; the path is just the file name.
                var path = XmlFileName;
                return path;
            }
        }

        public void LoadDumpData(bool refresh)
        {
            LoadDumpDataCommon();

            if (refresh)
            {
                UnityEditorHelper.RefreshDatabase();
            }
        }

        public void SaveDumpData(bool refresh)
        {
            SaveDumpDataCommon();

            if (refresh)
            {
                UnityEditorHelper.RefreshDatabase();
            }
        }

        protected abstract void LoadDumpDataCommon();
        protected abstract void SaveDumpDataCommon();

        [Show]
        void LoadDumpDataInEditor()
        {
            LoadDumpData(true);
        }

        [Show]
        void SaveDumpDataInEditor()
        {
            SaveDumpData(true);
        }
    }
}
