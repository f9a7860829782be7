namespace ObjectPool
{
    /// <summary>
    /// An object a pool creates once and hands out again and again: Init when the pool creates it,
    /// OnAllocate when it is handed out, OnDeallocate when it comes back, Destroy when the pool is
    /// destroyed.
    /// </summary>
    public interface IPoolable
    {
        void Init(AbstractPool pool);

        void OnAllocate();

        void OnDeallocate();

        void Destroy();
    }
}
