using System.Collections;

namespace Assets.Game.UI.Menus
{
    /// <summary>
    /// A view its manager initializes once, then enters and leaves through coroutines.
    /// </summary>
    public interface IMenuView<TManager>
    {
        void Initialize(TManager mgr);
        IEnumerator BeginEnter(TManager mgr);
        IEnumerator BeginExit(TManager mgr);
    }
}
