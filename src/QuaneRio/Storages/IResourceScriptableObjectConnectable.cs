namespace Assets.QuaneRio.Storages
{
    /// <summary>
    /// A ScriptableObject asset under Resources that holds a model.
    /// </summary>
    public interface IResourceScriptableObjectConnectable<TModel>
    {
        TModel GetModel();
        void SetModel(TModel model);
    }
}
