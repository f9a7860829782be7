using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///<summary>This class describes a queue that has a limit on the size it can be.</summary>
namespace System.Collections.Generic
{
	[System.Serializable]
	public class FixedSizedQueue<T>
	{
        ///<summary>The queue itself.</summary>
        private Queue<T> q;

        ///<summary>The limit of the queue.</summary>
        private int m_Limit;

        ///<summary>Creates a new fixed size queue with an upper limit.</summary>
        ///<param name="size">The upper limit of the queue.</param>
		public FixedSizedQueue(int size)
		{
            // The limit is set before the queue exists; this only works because the trimming
            // branch needs value below the current zero limit, so a negative size would
            // dereference a null queue.
            Limit = size;
            q = new Queue<T>(Limit);
		}

        ///<summary>Creates an already filled fixed size queue from a collection.</summary>
        ///<param name="collection">The collection that will fill the fixed size queue.</param>
        public FixedSizedQueue(IEnumerable<T> collection)
        {
            q = new Queue<T>(collection);
            // The limit is taken from the copied count, so a queue built from five items holds at
            // most five and each later Enqueue drops the oldest.
            Limit = q.Count;
        }

        ///<summary>Gets or sets the limit of the queue.</summary>
        public int Limit
        {
            get 
            {
                return m_Limit;
            }

            set
            {
                // Only shrinking trims existing items; raising the limit leaves contents alone.
                // Example: count 10, limit lowered to 4 drops the six oldest.
                if (value < m_Limit)
				{
				    lock (this)
	                { 
	                    while (q.Count > value) q.Dequeue();
	                }
				}
				m_Limit = value;
            }
        }

        ///<summary>Gets the amount of elements in this queue.</summary>
        public int Count
        {
            get
            {
                return q.Count;
            }
        }
 
 		///<summary>Adds an object to the end of the queue, dropping the oldest ones past the limit.</summary>
        public void Enqueue(T obj)
        {
            // The item is added before trimming, so at a full limit the new item stays and the
            // oldest goes; with a limit of zero the item is dropped at once.
            q.Enqueue(obj);
            // The lock covers only the trim, not the enqueue or any other member.
            lock (this)
            {
                while (q.Count > Limit)
				{					
					q.Dequeue();
				}
            }
        }
 
 		///<summary>Removes an object from the front of the queue, and returns it.</summary>
        public T Dequeue()
        {
            return q.Dequeue();
        }

 		///<summary>Copies the queue to an array.</summary>
        public void CopyTo(T[] array, int idx)
        {
            q.CopyTo(array, idx);
        }
 
 		///<summary>Clears the queue.</summary>
        public void Clear()
        {
            q.Clear();
        }

        ///<summary>Checks to see if the queue contains an item.</summary>
        ///<param name="item">The item to check if the queue contains.</param>
        public bool Contains(T item)
        {
            return q.Contains(item);
        }

		///<summary>Gets the enumerator of q.</summary>
        public Queue<T>.Enumerator GetEnumerator()
        {
            return q.GetEnumerator();
        }

        ///<summary>Peeks at the next item in the queue, and returns the object without dequeueing it.</summary>
        public T Peek()
        {
            return q.Peek();
        }

        ///<summary>Converts the queue to an array.</summary>
        public T[] ToArray()
        {
            return q.ToArray();
        }

        ///<summary>Sets the capacity of the internal queue to the number of elements it holds.</summary>
        public void TrimExcess()
		{
            q.TrimExcess();
        }

        public override bool Equals(object queue)
        {
            // Equality and hash are delegated to the inner queue, so two wrappers compare equal
            // only when they share the same inner queue instance.
            return queue is FixedSizedQueue<T> && q.Equals(((FixedSizedQueue<T>)queue).q);
        }

        public override int GetHashCode()
        {
            return q.GetHashCode();
        }
    }
}
