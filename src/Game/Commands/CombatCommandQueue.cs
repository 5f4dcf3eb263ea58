using System.Collections.Generic;

namespace Assets.Game.Commands
{
    /// <summary>
    /// First in, first out queue of the commands issued in one step; MainController.FlushCommand
    /// pops them until it is empty.
    /// </summary>
    public class CombatCommandQueue
    {
        readonly Queue<CombatCommand> queue = new Queue<CombatCommand>();

        public bool IsEmpty
        {
            get { return queue.Count == 0; }
        }

        public int Count
        {
            get { return queue.Count; }
        }

        public void Push(CombatCommand cmd)
        {
            queue.Enqueue(cmd);
        }

        public CombatCommand Pop()
        {
            return queue.Dequeue();
        }

        public void Clear()
        {
            queue.Clear();
        }
    }
}
