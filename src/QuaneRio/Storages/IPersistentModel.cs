namespace Assets.QuaneRio.Storages
{
    /// <summary>
    /// A model an AbstractDatabase saves to and loads from disk.
    /// </summary>
    public interface IPersistentModel
    {
        /// <summary>
        /// Set when the model changed since it was last saved or loaded.
        /// </summary>
        bool Dirty { get; set; }

        /// <summary>
        /// Runs after the model is read from disk or created with default values.
        /// </summary>
        void OnLoad();

        void FillDefaultValue();

        /// <summary>
        /// Copies another model of the same type into this one; false when it is not.
        /// </summary>
        bool OverWrite(IPersistentModel other);
    }
}
