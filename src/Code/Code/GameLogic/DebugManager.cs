/*
 * Keeps a first-in, first-out queue of int arrays for each name: a_store appends to the queue for
 * a name, creating the queue on first use, and a_restore takes the oldest entry back out.
 */
using System.Collections.Generic;

namespace GameLogic
{
    public class DebugManager
    {
        private Dictionary<string, Queue<int[]>> stored = new Dictionary<string, Queue<int[]>>();

        public void a_store(string name, int[] value)
        {
            if (!stored.ContainsKey(name))
            {
                stored[name] = new Queue<int[]>();
            }
            stored[name].Enqueue(value);
        }

        public int[] a_restore(string name)
        {
            Queue<int[]> values;
            if (stored.TryGetValue(name, out values) && values.Count > 0)
            {
                return values.Dequeue();
            }
            // Null both for a name never stored and for a queue already emptied.
            return null;
        }
    }
}
