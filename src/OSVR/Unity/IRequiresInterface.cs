/*
 * Declares a component that exposes an OSVR client interface for value type T.
 */
using OSVR.ClientKit;
using UnityEngine;

namespace OSVR.Unity
{
    public interface IRequiresInterface<T>
    {
        IInterface<T> Interface { get; }
    }
}
