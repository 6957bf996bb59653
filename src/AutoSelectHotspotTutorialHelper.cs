/*
 * On enable, finds the mission map hotspots in the scene and presses the first one whose mission's
 * hotspot ID is in the configured list, then stops looking.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoSelectHotspotTutorialHelper : MonoBehaviour
{
	[SerializeField] private List<string> m_hotspotIds;
	
	private void OnEnable()
	{
		MissionMapHotspot[] hotspots = FindObjectsOfType<MissionMapHotspot>();
		for (int i = 0, ilen = hotspots.Length; i < ilen; i++)
		{
			MissionMapHotspot hotspot = hotspots[i];
			string hotspotId = hotspot.Mission.HotspotId;
			
			if (m_hotspotIds.IndexOf(hotspotId) != -1)
			{
				hotspot.OnButtonPressed();
				return;
			}
		}
	}
}
