/*
 * Pools inactive copies of one prefab, parented under the pool's own GameObject.
 * MakeGameObjectPool builds the host object and sets the prefab and parent before calling
 * Initialize, because Initialize calls InstantiateItem, which reads both. Spawn activates an item,
 * and Recycle deactivates it and moves it back under the pool.
 */
using UnityEngine;

public class GameObjectPool : Pool<GameObject>
{
    private GameObject m_prefab; 
    private Transform m_transform;
    private bool m_shouldSetLayerRecursively;

    public GameObject Prefab 
    {
        get { return m_prefab; }
        set { m_prefab = value; }
    }

    public Transform Transform 
    {
        get { return m_transform; }
        set { m_transform = value; }
    }

    public bool ShouldSetLayerRecursively {
		get { return m_shouldSetLayerRecursively; }
		set { m_shouldSetLayerRecursively = value; }
	}

	public static GameObjectPool MakeGameObjectPool(GameObject prefab, int initialSize, bool shouldSetLayerRecursively = false)
    {
        GameObject pool = new GameObject();
        pool.name = prefab.name + "Pool";

        GameObjectPool objectPool = pool.AddComponent<GameObjectPool>();
        objectPool.Prefab = prefab;
        objectPool.Transform = objectPool.transform;
        objectPool.ShouldSetLayerRecursively = shouldSetLayerRecursively;
        objectPool.Initialize(initialSize);

        return objectPool;
    }

    protected override GameObject InstantiateItem()
    {
        GameObject item = Instantiate(m_prefab) as GameObject;
        // Keeps unused copies grouped under the pool; spawned items stay there unless the caller
        // reparents them.
        item.transform.parent = m_transform;

        if(m_shouldSetLayerRecursively)
        {
            // Passes the copy's own layer, which it took from the prefab.
            item.SetLayerRecursively(item.layer);
        }

        item.SetActive(false);

        return item;
    }

    protected override void InitializeItem(GameObject item)
    {
        item.SetActive(true);
    }

    protected override void RecycleItem(GameObject item)
    {
        item.SetActive(false);
        // Reparenting here undoes any parent the caller assigned while the item was in use.
        item.transform.parent = m_transform;
    }
}
