/*
 * Enumerates the five background elements of the menu scene.
 */
namespace Assets.Game.UI.Backgrounds
{
    enum MenuSceneBackgroundElementType
    {
        Blub,
        Desk,
        Ground,
        Tv,
        Computer,
    }


}
