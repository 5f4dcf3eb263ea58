// Stand-in for the Unity engine (UnityEngine): the engine's exception types the game catches.
using System;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
    }

    // Thrown by Unity's Java bridge on Android; nothing here calls Java, so it is never thrown.
    public sealed class AndroidJavaException : Exception
    {
    }
}
