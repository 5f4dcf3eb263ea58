/*
 * Enumerates credit row kinds: title, name, text, image, and new line.
 */
namespace Assets.Game.UI.Menus.Credits
{
    enum RowType
    {
        Title,
        Name,
        Text,
        Image,
        NewLine,
	};
}
