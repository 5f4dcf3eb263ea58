namespace Assets.QuaneRio.Storages
{
    /// <summary>
    /// Reads and writes one object to a file or text in some format.
    /// </summary>
    public interface IObjectSerializer<T>
    {
        void Read(string path, out T data);
        void ReadFromText(string text, out T data);
        void Write(string path, T data);
    }
}
