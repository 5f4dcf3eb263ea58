using Assets.Game.Stages;

namespace Assets.Game.UI.Scenes
{

}
