using System.Linq;
using Assets.Game.Stages;

namespace Assets.Game.Players
{
    /// <summary>
    /// Whether a stage can be played: the first world stage always, any later world stage once the
    /// stage before it in the stage list is cleared. Other stages are not locked.
    /// </summary>
    public class UnlockInfo
    {
        public readonly StageKey Key;
        public readonly bool Value;

        UnlockInfo(StageKey key, bool value)
        {
            this.Key = key;
            this.Value = value;
        }

        public static UnlockInfo Create(StageKey key)
        {
            if (!key.IsNormal())
            {
                return new UnlockInfo(key, true);
            }

            var keys = StageKeyList.WorldStage.Keys.ToList();
            int idx = keys.IndexOf(key);
            if (idx < 0)
            {
                return new UnlockInfo(key, false);
            }
            if (idx == 0)
            {
                return new UnlockInfo(key, true);
            }

            var prev = HistoryDatabase.Instance.Model.Get(keys[idx - 1]);
            bool unlocked = prev != null && prev.IsCleared;
            return new UnlockInfo(key, unlocked);
        }
    }
}
