/*
 * Keeps every object the pool has created in one list and the idle ones in a FIFO queue. Acquiring
 * dequeues an object and calls OnAllocate; recycling calls OnDeallocate and puts it back in the
 * queue. Subclasses supply the type to create and may swap the activator that builds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

namespace ObjectPool
{
	public abstract class AbstractPool
	{
		protected IActivator m_Activator;
		private List<IPoolable> m_Pool;
		private Queue<IPoolable> m_AvailableObjects;
		protected abstract System.Type SystemType { get; }

		public AbstractPool(int initialSize)
		{
			m_Activator = new DefaultActivator();
			m_Pool = new List<IPoolable>(initialSize);
			m_AvailableObjects = new Queue<IPoolable>(initialSize);
		}

		public int Size
		{
			get { return m_Pool.Count; }
		}

		protected IPoolable AquirePoolObject()
		{
			if(m_Pool == null)
				throw new InvalidOperationException("The Pool has been destroyed and you can no longer Aquire objects.");

			// An empty queue grows the pool by one, so acquiring does not run out of objects; the
			// warning is logged only in the editor.
			if(m_AvailableObjects.Count == 0)
			{
				if(UnityEngine.Application.isEditor)
				{
					UnityEngine.Debug.LogWarning(m_Activator.CreationWarning);
				}
				CreateInstance();
			}

			IPoolable obj = m_AvailableObjects.Dequeue();
			obj.OnAllocate();
			return obj;
		}

		public virtual void Recycle(IPoolable obj)
		{
			if(m_Pool == null)
				throw new InvalidOperationException("The Pool has been destroyed and can no longer Recycle objects.");

			// Acceptance is decided by the full list, not the idle queue, so the pool takes back
			// only objects it created.
			if(m_Pool.Contains(obj))
			{
				obj.OnDeallocate();
				m_AvailableObjects.Enqueue(obj);
			}
			else
			{
				throw new InvalidOperationException("Cannot recycle objects into the Pool that did not originate from it.");
			}
		}

		public void Destroy(bool destroyAllocatedObjects = true)
		{
			if(destroyAllocatedObjects)
			{
				for(int i = 0, iMax = m_Pool.Count; i < iMax; i++)
				{
					m_Pool[i].Destroy();
				}
			}
			else
			{
				while(m_AvailableObjects.Count > 0)
				{
					m_AvailableObjects.Dequeue().Destroy();
				}
			}

			// Nulling both collections marks the pool as destroyed, and later Aquire or Recycle
			// calls throw.
			m_Pool = null;
			m_AvailableObjects = null;
		}

		protected void CreateInstance()
		{
			IPoolable obj = m_Activator.CreateInstance(SystemType);
			obj.Init(this);

			m_Pool.Add(obj);
			m_AvailableObjects.Enqueue(obj);
		}
	}
}
