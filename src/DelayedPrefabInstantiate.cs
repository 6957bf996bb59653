/*
 * Spawns the prefab through ResourceFactory m_delay seconds after each enable, at this object's
 * position and rotation. Disabling the object before then cancels the pending spawn.
 */
using UnityEngine;


public class DelayedPrefabInstantiate : MonoBehaviour {

    [SerializeField]
    private float m_delay;

    [SerializeField]
    private GameObject m_prefab;

    void OnEnable() {
        Invoke("InstantiateResource", m_delay);
    }

    private void OnDisable() {
        CancelInvoke("InstantiateResource");
    }

    private void InstantiateResource() {
        // Create game object from resource
        GameObject resource = ResourceFactory.InstantiateResource(m_prefab, false, 1);

        // Set transform
        resource.transform.position = transform.position;
        resource.transform.rotation = transform.rotation;
    }
}
