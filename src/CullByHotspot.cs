/*
 * Removes its object at wake unless the selected mission's hotspot ID matches the configured one.
 */
using UnityEngine;

public class CullByHotspot : MonoBehaviour 
{
    [SerializeField]
    private string m_exclusiveToHotspotId;

    void Awake()
    {
        if(MissionTracker.Instance.SelectedMission.HotspotId != m_exclusiveToHotspotId)
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
