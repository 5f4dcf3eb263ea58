/*
 * Loads an asset from a Resources path and accepts it only if it is of the Container type, which
 * hands out the model through GetModel. An empty path or an asset of another type gives false, and
 * FindFromPath then returns the default Model.
 */
using UnityEngine;

/// <summary>
/// 관리 리소스 중 하나인 DataTable을
/// 위한 접속기.
/// ScriptableObject를 사용한다.
/// 종류마다 하나씩의 Connector이 필요하다.
/// </summary>
namespace Assets.QuaneRio.Storages
{
    public class ResourceScriptableObjectConnector<Model, Container>
        where Container : class, IResourceScriptableObjectConnectable<Model>
    {
        public bool Exists(string path)
        {
            // Only the empty string is filtered here; any other path, including null, goes on to
            // Resources.Load.
            if (path == string.Empty) {
                return false;
            }

            Container container = Resources.Load (path) as Container;
            if (container == null) {
                return false;
            }

            return true;
        }

        public bool FindFromPath(string path, out Model model)
        {
            if (path == string.Empty) {
                model = default(Model);
                return false;
            }

            Container container = Resources.Load (path) as Container;
            if (container == null) {
                model = default(Model);
                return false;
            }

            // Unused assets are unloaded before the model is read, while the local variable still
            // holds the container.
            Resources.UnloadUnusedAssets ();
            model = container.GetModel ();

            return true;
        }
    }
}
