/*
 * Generic pooled-item contract: it exposes an id, takes its data through SetData, and raises an
 * event when it is destroyed.
 */
using System;
namespace EatMe.Pool
{

    public interface IPoolItem<T>
    {
		long Id { get; }
		event Action OnDestroyed;
		void SetData(T data);
    }
}
