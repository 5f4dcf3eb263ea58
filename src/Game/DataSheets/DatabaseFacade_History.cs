/*
 * Binds the shared HistoryDatabase instance to the generic facade's load, save and lifecycle
 * handling.
 */
using Assets.QuaneRio.Storages;
using Assets.Game.Players;

namespace Assets.Game.DataSheets
{
    public class DatabaseFacade_History : DatabaseFacade_Abstract<HistoryModel>
    {
       protected override AbstractDatabase<HistoryModel> GetDatabase()
       {
          return HistoryDatabase.Instance;
       }
    }
}
