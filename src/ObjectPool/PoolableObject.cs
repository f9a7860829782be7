using System;
using UnityEngine;

namespace ObjectPool
{
    /// <summary>
    /// Makes a GameObject poolable: shown when taken from its pool, hidden when given back, with
    /// events for the other components of the object.
    /// </summary>
    public class PoolableObject : MonoBehaviour, IPoolable
    {
        #region Members

        protected AbstractPool m_Pool;

        public Action OnAllocate;
        public Action OnDeallocate;

        #endregion

        #region Public Methods

        /// <summary>
        /// Gives the object back to the pool it came from.
        /// </summary>
        public void Recycle()
        {
            m_Pool.Recycle(this);
        }

        #endregion

        #region IPoolable

        void IPoolable.Init(AbstractPool pool)
        {
            m_Pool = pool;
            gameObject.SetActive(false);
        }

        void IPoolable.OnAllocate()
        {
            gameObject.SetActive(true);
            OnAllocate.SafeInvoke();
        }

        void IPoolable.OnDeallocate()
        {
            OnDeallocate.SafeInvoke();
            gameObject.SetActive(false);
        }

        void IPoolable.Destroy()
        {
            Destroy(gameObject);
        }

        #endregion
    }
}
