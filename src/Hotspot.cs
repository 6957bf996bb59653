/*
 * Inspector-set hotspot definition holding an ID, a type, mission containers and spawn groups,
 * with no behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hotspot : MonoBehaviour
{
    [SerializeField]
    private string m_id;
    [SerializeField]
    private HotspotType m_type;
    [SerializeField]
    private List<MissionContainer> m_missions;
    [SerializeField]
    private SpawnGroup[] m_spawnGroups;
}
