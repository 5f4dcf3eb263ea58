/*
 * Binds the shared TutorialDatabase instance to the generic facade's load, save and lifecycle
 * handling for tutorial progress.
 */
using Assets.QuaneRio.Storages;
using Assets.Game.Players;
using Assets.Game.Tutorials;

namespace Assets.Game.DataSheets
{
    public class DatabaseFacade_Tutorial : DatabaseFacade_Abstract<TutorialModel>
    {
       protected override AbstractDatabase<TutorialModel> GetDatabase()
       {
          return TutorialDatabase.Instance;
       }
    }
}
