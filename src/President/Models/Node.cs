/*
 * Undirected links between graph nodes. Links are held in a set, so linking twice adds nothing.
 * The public others array is a snapshot rebuilt after every change, so callers can iterate it
 * while links change.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    public class Node<T>
        where T : Node<T>
    {
        public T[] others = new T[0];
        private HashSet<T> m_others = new HashSet<T>();

        private void Link(T other)
        {
            m_others.Add(other);
            others = m_others.ToArray();
        }

        private void Unlink(T other)
        {
            m_others.Remove(other);
            others = m_others.ToArray();
        }

        /// <summary>
        /// Updates both nodes, so a link always appears on both sides.
        /// </summary>
        public static void Link(T a, T b)
        {
            a.Link(b);
            b.Link(a);
        }

        public static void Unlink(T a, T b)
        {
            a.Unlink(b);
            b.Unlink(a);
        }

        /// <summary>
        /// Unlinks this node from each node it is linked with, on both sides.
        /// </summary>
        public void UnlinkFromOthers()
        {
            // Iterates the array taken at loop start. Each Unlink replaces others with a new
            // array, so every original neighbour is still visited.
            foreach (var other in others)
            {
                Unlink((T)this, other);
            }
        }
    }
}
