/*
 * Base for pickups that spin in place and are collected when a Player-tagged collider enters their
 * trigger. Collection returns the object to the resource pool, raises OnCollect, and plays a
 * mission-collectible or health-orb sound. Mission collectibles also get a particle effect.
 * Subclasses extend onCollected and Update.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{

    [SerializeField]
    private bool m_enableRotation = true;

    [SerializeField]
    private bool m_isMissionCollectible = false;

    private float m_rotation;

    public delegate void CollectHandler(Collectible collectible);
    public event CollectHandler OnCollect;

    private bool m_hasSpawnedHudPointer = false;
    public bool HasSpawnedHudPointer
    {
        get { return m_hasSpawnedHudPointer; }
        set { m_hasSpawnedHudPointer = value; }
    }

    private NGUIWorldSpaceObject m_worldSpaceObject;
    public NGUIWorldSpaceObject WorldSpaceObject
    {
        get { return m_worldSpaceObject; }
        set { m_worldSpaceObject = value; }
    }

    public bool IsMissionCollectible
    {
        get { return m_isMissionCollectible; }
        set { m_isMissionCollectible = value; }
    }

    /// <summary>
    /// Clears per-use state. A HUD world-space object that is still attached has its target cleared
    /// and is dropped, so a new pointer can be spawned later.
    /// </summary>
    public virtual void Initialize()
    {
        m_rotation = 0;
        m_hasSpawnedHudPointer = false;
        if(m_worldSpaceObject != null)
        {
            m_worldSpaceObject.SetTarget(null);
            m_worldSpaceObject = null;
        }
    }

	// Update is called once per frame
	protected virtual void Update () {
        if (m_enableRotation)
        {
            m_rotation += Time.deltaTime * 1.5f;
            // Adds a small rotation each frame about the diagonal axis, roughly 1.5 degrees per
            // second.
            transform.rotation = Quaternion.AngleAxis(Time.deltaTime * 1.5f, new Vector3(1, 1, 1)) * transform.rotation;
        }
	}

    protected virtual void onCollected(Character character)
    {
        // Recycling happens before OnCollect is raised and before the effect is placed at this
        // transform's position.
        ResourceFactory.RecycleGameObject(this.gameObject);
        if (OnCollect != null) {
            OnCollect(this);
        }

        if(IsMissionCollectible)
        {
            GameObject particleObj = ResourceFactory.InstantiateResource("Particles/CollectionFX", true, 4);
            particleObj.transform.position = transform.position;

			SfxLibrary.Instance.OnCollectibleCollected();
        }
		else {
			SfxLibrary.Instance.OnHealthOrbCollected();
		}
    }

    void OnTriggerEnter(Collider other) {
        // Only colliders tagged Player collect; the Character component on that object is passed
        // on to onCollected.
        if (other.gameObject.CompareTag("Player")) {
            Character character = other.gameObject.GetComponent<Character>();
            onCollected(character);
        }
    }    
}
