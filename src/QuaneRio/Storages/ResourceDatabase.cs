/*
 * Reads and writes a model object as XML, either from a file path or from a string.
 * ResourceDatabase picks an IObjectSerializer from its SaveFormat and forwards each load and save
 * to it, logging paths when ShowLog is set. ObjectXmlSerializer does the work with XmlSerializer.
 * When writing, it builds the whole document in memory first, so the XML declaration can report
 * UTF-8.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

using System.Text;
using System.IO;

//xml로 직렬화
namespace Assets.QuaneRio.Storages
{
public enum SaveFormat
{
    Binary,
    Xml,
}

public class ResourceDatabase<Model> where Model : class
{
    public ResourceDatabase(SaveFormat fmt)
    {
        Format = fmt;
    }

    /// <summary>
    /// The serializer is rebuilt only when the format actually changes, so assigning the current
    /// value again keeps the existing instance.
    /// </summary>
    public SaveFormat Format 
    {
        get { return format; }
        set 
        {
            if (format != value) {
                serializer = CreateSerializer (value);
                format = value;
            }
        }
    }

    public bool ShowLog { get; set; }


    private IObjectSerializer<Model> CreateSerializer(SaveFormat fmt)
    {
        switch (fmt) {
        case SaveFormat.Xml:
            return new ObjectXmlSerializer<Model>();
        }

        Debug.Assert (false, "Unknown format : " + fmt.ToString ());
        return null;
    }

    /// <summary>
    /// The log line runs only after Read returns, so a failed read logs nothing and its exception,
    /// such as FileNotFoundException, reaches the caller.
    /// </summary>
    public void LoadFromPath(string path, out Model model)
    {
        serializer.Read (path, out model);
        
        if (ShowLog) {
            Debug.LogFormat (
                "Load from {0}", path);
        }
    }

    public void LoadFromText(string text, out Model model)
    {
        serializer.ReadFromText(text, out model);
    }

    public void SaveToPath(string path, Model model)
    {
        serializer.Write (path, model);

        if (ShowLog) {
            Debug.LogFormat (
                "Save to {0}", path);
        }
    }


    private SaveFormat format;
    private IObjectSerializer<Model> serializer;

}

//직렬화(XML)를 담당하는 부분 Part
public class ObjectXmlSerializer<T> : IObjectSerializer<T>
    where T : class
{
    /// <summary>
    /// FileMode.Open throws FileNotFoundException for a missing path. A null result is passed on to
    /// the caller as is.
    /// </summary>
    public void Read(string path, out T data)
    {
        XmlSerializer serializer = new XmlSerializer (typeof(T));

        using (FileStream fs = new FileStream (path, FileMode.Open)) {
            T obj = serializer.Deserialize (fs) as T;
            data = obj;
        }
    }

    public void ReadFromText(string text, out T data)
    {
        XmlSerializer serializer = new XmlSerializer (typeof(T));
        StringReader reader = new StringReader (text);
        T obj = serializer.Deserialize (reader) as T;
        data = obj;
    }

    //http://stackoverflow.com/questions/1791245/serializing-to-utf-8-xml-from-c-sharp-object
    public void Write(string path, T data)
    {
        // Serializing into memory first means a serialization failure leaves the existing file
        // untouched. FileMode.Create below then replaces any previous content.
        XmlSerializer serializer = new XmlSerializer (typeof(T));
        string xmlString;

        // Nesting 된 부분을 UTF8로 바꿔주기 위해서, 메모리에서 만든 후 File을 생성시킨다.
        using (StringWriter writer = new Utf8StringWriter ()) {
            serializer.Serialize (writer, data);
            xmlString = writer.ToString();
        }

        using (FileStream fs = new FileStream (path, FileMode.Create)) {
            using (StreamWriter w = new StreamWriter (fs)) {
                w.Write (xmlString);
            }
        }
    }
}
/// <summary>
/// 파일의 경로가 UTF8로 나오도록 값을 원한다면 StringWriter를 사용해서는 안된다.
/// 이건 UTF16 Unicode로 나온다.
/// 결국 메모리에 다가 쓴다음에 파일로 옮겨야할 듯.
/// 이 방법으로 WTF가 요구하는 UTF8을 얻기는 힘들어보인다.
/// </summary>
/// <see cref="http://stackoverflow.com/a/2544514"/>
public class Utf8StringWriter : StringWriter
{
    /// <summary>
    /// XmlSerializer writes the writer's Encoding into the XML declaration. Reporting UTF-8 here
    /// makes the declaration say utf-8 instead of the UTF-16 a plain StringWriter reports.
    /// </summary>
    public override Encoding Encoding
    {
        get
        {
            return Encoding.UTF8;
        }
    }
}
}
