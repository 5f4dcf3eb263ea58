/*
 * Binds the shared PlayerPersistentDatabase instance to the generic facade's load, save and
 * lifecycle handling for player data.
 */
using Assets.QuaneRio.Storages;
using Assets.Game.Players;

namespace Assets.Game.DataSheets
{
    public class DatabaseFacade_Player : DatabaseFacade_Abstract<PlayerPersistentModel>
    {
       protected override AbstractDatabase<PlayerPersistentModel> GetDatabase()
       {
          return PlayerPersistentDatabase.Instance;
       }
    }
}
