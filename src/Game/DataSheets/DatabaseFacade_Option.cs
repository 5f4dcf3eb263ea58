/*
 * Binds the shared OptionDatabase instance to the generic facade's load, save and lifecycle
 * handling.
 */
using Assets.QuaneRio.Storages;
using Assets.Game.Options;

namespace Assets.Game.DataSheets
{
   public class DatabaseFacade_Option : DatabaseFacade_Abstract<OptionModel>
    {
       protected override AbstractDatabase<OptionModel> GetDatabase()
       {
          return OptionDatabase.Instance;
       }
    }
}
