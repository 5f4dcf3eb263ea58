/*
 * Generic store that links XML-serialized models to scriptable-object containers under the Stages
 * resource path. Load and Save move a model between a file and a container and then mark the
 * container dirty. Find looks a model up by resource name and falls back to similar names from two
 * stage mapping tables.
 */
using Assets.QuaneRio.Storages;
using Assets.QuaneRio.Utils;
using System;
using UnityEngine;

namespace Assets.Game.Stages
{
    public class BaseStageDatabase<TModel, TContainer> where TModel : class
                                                       where TContainer : UnityEngine.Object, IResourceScriptableObjectConnectable<TModel>
    {
        public const string ShortPath = "Stages/";
        public const string FullPath  = "Assets/Resources/Stages/";
        protected ResourceScriptableObjectConnector<TModel, TContainer> connector = new ResourceScriptableObjectConnector<TModel, TContainer>();
        protected ResourceDatabase<TModel> db = new ResourceDatabase<TModel>(SaveFormat.Xml);

        protected string CreateResourcePath(string filename)
        {
            // Adds the ShortPath prefix, so Stage01 becomes Stages/Stage01.
            var resourcePath = ShortPath + filename;
            return resourcePath;
        }

        public void Load(string filepath, ref TContainer container)
        {
            // The container's current model only initialises m; LoadFromPath fills it through an
            // out parameter, so the loaded model always replaces it.
            TModel m = container.GetModel();
            db.LoadFromPath(filepath, out m);
            container.SetModel(m);
            UnityEditorHelper.SetDirty(container);
        }

        public void Save(string filepath, TContainer container)
        {
            db.SaveToPath(filepath, container.GetModel());
            UnityEditorHelper.SetDirtyIfGuiChanged(container);
        }

        public bool Find(string name, out TModel model)
        {
            var resource_path = CreateResourcePath(name);
            // Tries the exact name first, then the Normal table's similar name, then the Extra
            // table's. The first hit wins, and model is null when all three miss.
            if (connector.FindFromPath(resource_path, out model)) { return true; }

            string similar_stage = null;

            similar_stage = StageMappingTable.Normal.FindSimilar(name);
            resource_path = CreateResourcePath(similar_stage);
            if (connector.FindFromPath(resource_path, out model)) { return true; }

            similar_stage = StageMappingTable.Extra.FindSimilar(name);
            resource_path = CreateResourcePath(similar_stage);
            if (connector.FindFromPath(resource_path, out model)) { return true; }

            model = null;
            return false;
        }
    }
}
