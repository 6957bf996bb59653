/*
 * A map marker holding an inspector-set hotspot id and a forced mission index, which stays -1
 * unless set. The nested HotspotMission pairs a hotspot id with a minimum completion count.
 */
using System;
using UnityEngine;

public class HotspotLocationPoint : MonoBehaviour {
    [SerializeField]
    private string m_hotspotId;

    [SerializeField]
    private HotspotMission m_requiredMission;

    [SerializeField]
    private int m_forceMissionIndex = -1;

    #region Properties
    public string Id {
        get { return m_hotspotId; }
    }

    public int ForceMissionIndex {
        get { return m_forceMissionIndex; }
    }
    #endregion

    #region Public
    public bool MetRequirements() {
        return true;
    }
    #endregion

    [Serializable]
    public struct HotspotMission {
        public string m_hotspotId;
        public int m_minCompletions;
    }

}
