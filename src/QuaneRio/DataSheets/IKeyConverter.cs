namespace Assets.QuaneRio.DataSheets
{
    /// <summary>
    /// Gives the table key of a row.
    /// </summary>
    public interface IKeyConverter<K, V>
    {
        K Convert(V entry);
    }
}
