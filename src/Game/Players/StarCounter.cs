using Assets.Game.Stages;

namespace Assets.Game.Players
{
    /// <summary>
    /// Counts the stars the player has won, from the play history, and the stars there are to win.
    /// </summary>
    public class StarCounter
    {
        public static readonly StarCounter Instance = new StarCounter();

        /// <summary>
        /// Stars won over every stage in the history.
        /// </summary>
        public int GetCurrentCount()
        {
            int count = 0;
            foreach (var row in HistoryDatabase.Instance.Model.GetAllRows())
            {
                count += row.StarCount;
            }
            return count;
        }

        /// <summary>
        /// Stars that can be won over every listed stage: 3 per world stage, 1 per challenge.
        /// </summary>
        public int MaxStarCount
        {
            get
            {
                int count = 0;
                foreach (var key in StageKeyList.WorldStage.Keys)
                {
                    count += key.GetMaxStarCount();
                }
                foreach (var key in StageKeyList.Extra.Keys)
                {
                    if (key.IsChallenge())
                    {
                        count += key.GetMaxStarCount();
                    }
                }
                return count;
            }
        }
    }
}
