/*
 * Base class for object pools. Subclasses supply how an item is created, readied on spawn and
 * parked on recycle, and this class keeps idle items in a first-in, first-out queue. Initialize
 * must run before Spawn or Recycle because it creates the queue and fills it with initialSize
 * items. The counters track the peak number of items out at once for PrintUsageStats.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Pool<T> : MonoBehaviour where T : class
{
    protected Transform cachedTransform;

    private Queue<T> m_queue;
    private int m_initialSize;
    private int m_maxGameObjectsUsed;
    private int m_currentGameObjectsUsed;

    protected abstract T InstantiateItem();
    protected abstract void InitializeItem(T item);
    protected abstract void RecycleItem(T item);

    public void Initialize(int initialSize)
    {
        cachedTransform = transform;
        m_initialSize = initialSize;

        m_queue = new Queue<T>(m_initialSize);

        for (int i = 0; i < m_initialSize; ++i)
        {
            T item = InstantiateItem();
            m_queue.Enqueue(item);
        }
    }

    public T Spawn()
    {
        ++m_currentGameObjectsUsed;

        if (m_currentGameObjectsUsed > m_maxGameObjectsUsed)
        {
            m_maxGameObjectsUsed = m_currentGameObjectsUsed;
        }

        T item = null;

        // Null entries in the queue are skipped. When none remain, a new item is created, so Spawn
        // never runs out and the pool grows past initialSize.
        while(m_queue.Count > 0 && item == null)
        {
            item = m_queue.Dequeue();
        }

        if (item == null)
        {
            item = InstantiateItem();
        }

        InitializeItem(item);

        return item;
    }

    public void Recycle(T item)
    {
        --m_currentGameObjectsUsed;
		m_queue.Enqueue(item);
        RecycleItem(item);
    }
    
    public void PrintUsageStats()
    {
        Debug.Log("Pool:" + this.gameObject.name + " - " + m_maxGameObjectsUsed + "/" +  m_initialSize);
    }
}
