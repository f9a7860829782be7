using System;

namespace ObjectPool
{
    /// <summary>
    /// Creates the objects of a pool; CreationWarning is what the pool logs when it has to grow.
    /// </summary>
    public interface IActivator
    {
        string CreationWarning { get; }

        IPoolable CreateInstance(Type type);
    }
}
