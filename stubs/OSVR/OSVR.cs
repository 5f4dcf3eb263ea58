// Stand-in for the OSVR Unity plug-in (OSVR.Unity, OSVR.ClientKit): the components the OSVR device
// connection holds. No OSVR server or headset is present; the components do nothing.
using UnityEngine;

namespace OSVR.ClientKit
{
    /// <summary>A ClientKit interface delivering states of type T (none arrive: no device).</summary>
    public interface IInterface<T>
    {
    }
}

namespace OSVR.Unity
{
    public class ClientKit : MonoBehaviour
    {
    }

    public class DisplayController : MonoBehaviour
    {
    }

    public class VRViewer : MonoBehaviour
    {
    }
}
