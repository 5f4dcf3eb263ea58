/*
 * Declares a controller source that pauses, resumes, and fills a state object passed to it.
 */
using UnityEngine;

namespace Gvr.Internal
{
    interface IControllerProvider
    {
        void OnPause();
        void OnResume();
        void ReadState(ControllerState outState);
    }
}
