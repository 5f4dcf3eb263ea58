/*
 * Extends every UnityEngine.Object, components and assets alike, with one forwarding call.
 */
namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// Instance-syntax form (gameObject.SetDirtyIfGuiChanged()) of UnityEditorHelper.SetDirtyIfGuiChanged.
    /// </summary>
    public static class UnityEditorHelperExtensions
    {
        public static void SetDirtyIfGuiChanged(this UnityEngine.Object obj)
        {
            // Adds no checks of its own; handling of null and editor-only behaviour is left to
            // UnityEditorHelper.
            UnityEditorHelper.SetDirtyIfGuiChanged(obj);
        }
    }
}
