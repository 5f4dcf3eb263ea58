/*
 * Declares a GUI render callback that takes no arguments.
 */
namespace Zenject
{
    public interface IGuiRenderable
    {
        void GuiRender();
    }
}
