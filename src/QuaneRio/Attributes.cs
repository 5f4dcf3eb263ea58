using System;
using UnityEngine;

namespace Assets.QuaneRio
{
    /// <summary>
    /// Names the audio file an AudioClip field is filled from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AssetNameAttribute : Attribute
    {
        public readonly string FileName;

        public AssetNameAttribute(string fileName)
        {
            this.FileName = fileName;
        }
    }

    /// <summary>
    /// The compression an AudioClip field's asset is imported with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AudioClipCompressionFormatAttribute : Attribute
    {
        public readonly AudioCompressionFormat Format;

        public AudioClipCompressionFormatAttribute(AudioCompressionFormat format)
        {
            this.Format = format;
        }
    }

    /// <summary>
    /// Marks an AudioClip field whose asset is imported to stream from disk.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StreamingLoadTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks an enum whose value list may grow.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class ExtensibleEnumAttribute : Attribute
    {
    }
}
