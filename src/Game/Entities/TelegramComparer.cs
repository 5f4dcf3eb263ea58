/*
 * Orders telegrams by dispatchTime alone, earliest first, so the dispatcher's heaps hand out the
 * soonest-due telegram as their minimum; equal times compare as 0 with no tie-break.
 */
using System.Collections.Generic;
namespace Assets.Game.Entities
{
    /// <summary>
    /// c5 heap 에 메시지를 등록할 때 사용됨.
    /// </summary>
    class TelegramComparer : IComparer<Telegram>
    {
        public int Compare(Telegram x, Telegram y)
        {
            if(x.dispatchTime < y.dispatchTime)
            {
                return -1;
            }
            else if(x.dispatchTime == y.dispatchTime)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
