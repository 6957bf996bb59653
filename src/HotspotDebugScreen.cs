/*
 * Debug menu that lists the missions found in the per-location hotspot config files, grouped by
 * scene, and launches one directly. Awake builds the scene list once by parsing one JSON file for
 * each Location enum value. OnGUI draws the list with IMGUI, while OnEnable and OnDisable turn
 * NGUI's UICamera mouse and touch input off and back on. Picking a mission sets the chosen hero,
 * grants gems, experience, maxed stats and skills, selects the mission, swaps panels and loads the
 * scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HotspotDebugScreen : MonoBehaviour
{
	private Vector2 m_scrollPosition = Vector2.zero;
	
	/// <summary>
	/// Scenes in drawing order; m_sceneDictionary indexes the same Scene objects by map ID, so
	/// missions from different hotspots land in one entry.
	/// </summary>
	private List<Scene> m_scenes = new List<Scene>();
	private Dictionary<string, Scene> m_sceneDictionary = new Dictionary<string, Scene>();
	
	/// <summary>
	/// Selected hero for launching: 0 Captain Steamhammer, 1 Seer, 2 Twins, matching the toggles
	/// and the switch in OnGUI.
	/// </summary>
	private int m_characterIndex = 1;
	
	private class Scene
	{
		public string MapID;
		public List<Mission> Missions = new List<Mission>();
	}
	
	private class Mission
	{
		public string Name;
		public string HotspotID;
		public HotspotType HotspotType;
		public Location Location;
		/// <summary>
		/// Position of the mission within its hotspot's missions array, later passed on as
		/// HotspotData.ForcedDebugMissionIndex.
		/// </summary>
		public int MissionIndex;
	}
	
	void Awake()
	{
		ArrayList locations = new ArrayList();
		string[] locationNames = Enum.GetNames(typeof(Location));
		for (int l = 0; l < locationNames.Length; ++l)
		{
			// Each Location name needs a matching config resource, because its text is read
			// without a check.
			string filname = "ConfigFiles/" + locationNames[l];
			TextAsset textAsset = ResourceFactory.LoadResource<TextAsset>(filname);
			Hashtable hotspotData = (Hashtable)MiniJSON.jsonDecode(textAsset.text);
			locations.Add(hotspotData);
			ResourceFactory.UnloadResource(filname);
		
			ArrayList hotspots = (ArrayList)hotspotData["hotspots"];
			
			int numHotspots = hotspots.Count;
			for (int i = 0; i < numHotspots; ++i)
			{
				Hashtable saveMarkerData = (Hashtable)hotspots[i];
				
				string hotspotID = (string)saveMarkerData["id"];
				Location location = (Location)Enum.Parse(typeof(Location), (string)saveMarkerData["location"]);
				HotspotType hotspotType = (HotspotType)Enum.Parse(typeof(HotspotType), (string)saveMarkerData["type"]);
				
				ArrayList missions = (ArrayList)saveMarkerData["missions"];
				
				int numMissions = missions.Count;
				for (int j = 0; j < numMissions; ++j)
				{
					Hashtable missionData = (Hashtable)missions[j];
				
					string missionID = (string)missionData["id"];	
					// Mission display names come from ObjectiveID assets loaded by mission id from
					// under Objectives/.
					ObjectiveID objectiveID = (ObjectiveID)Resources.Load("Objectives/" + missionID);
					string missionName = objectiveID.Name;
					string sceneName = (string)missionData["scene"];
				
					Scene scene;
					// The first mission that names a scene creates its entry; later missions
					// append to that entry.
					if (!m_sceneDictionary.TryGetValue(sceneName, out scene))
					{
						scene = new Scene();
						scene.MapID = sceneName;
						m_sceneDictionary.Add(sceneName, scene);
						m_scenes.Add(scene);
					}
				
					Mission mission = new Mission();
					mission.Name = missionName;
					mission.HotspotID = hotspotID;
					mission.HotspotType = hotspotType;
					mission.Location = location;
					mission.MissionIndex = j;
				
					scene.Missions.Add(mission);
				}
			}
		}
		
		// Sorting by map ID with String.Compare lists scenes alphabetically, while missions within
		// a scene keep file order.
		m_scenes.Sort(delegate(Scene sceneA, Scene sceneB)
		{
			return String.Compare(sceneA.MapID, sceneB.MapID);
		});
	}
	
	void OnEnable()
	{
		UICamera uiCamera = FindObjectOfType<UICamera>();
		// UI input stays off while the menu is up; OnDisable, or launching a mission, turns it
		// back on.
		uiCamera.useMouse = false;
		uiCamera.useTouch = false;		
	}
	
	void OnDisable()
	{
		UICamera uiCamera = FindObjectOfType<UICamera>();
		// Guarded for the case where no UICamera exists when the component is disabled.
		if (uiCamera != null)
		{
			uiCamera.useMouse = true;
			uiCamera.useTouch = true;
		}
	}
	
	void OnGUI()
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		
		GUILayout.Space(50.0f);
		
		if (GUILayout.Button("Delete All Save Data"))
		{
			// Removes every PlayerPrefs key for the application.
			PlayerPrefs.DeleteAll();
		}
		
		GUILayout.Space(20.0f);
		
		// The toggles act as radio buttons: each is drawn checked only when it matches
		// m_characterIndex, and clicking one selects it.
		if (GUILayout.Toggle(m_characterIndex == 0, "Captain Steamhammer"))
		{
			m_characterIndex = 0;
		}
		
		if (GUILayout.Toggle(m_characterIndex == 1, "Seer"))
		{
			m_characterIndex = 1;
		}
		
		if (GUILayout.Toggle(m_characterIndex == 2, "Twins"))
		{
			m_characterIndex = 2;
		}
		
		m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition);
		
		for (int i = 0; i < m_scenes.Count; ++i)
		{
			Scene scene = m_scenes[i];
			
			GUILayout.Label(scene.MapID);
			
			for (int j = 0; j < scene.Missions.Count; ++j)
			{
				Mission mission = scene.Missions[j];
				// Button text is the hotspot ID, a dot, then the mission name.
				string missionName = mission.HotspotID + "." + mission.Name;
				
				if (GUILayout.Button(missionName))
				{
					switch (m_characterIndex)
					{
						case 0:
						{
							GameState.CurrentHero = CharacterManager.Characters.CaptainSteamhammer;
						}
						break;
							
						case 1:
						{
							GameState.CurrentHero = CharacterManager.Characters.Seer;
						}
						break;
							
						case 2:
						{
							GameState.CurrentHero = CharacterManager.Characters.TheTwins;
						}
						break;
					}
					
					// Grants 9999 gems without saving and gives 1,000,000 experience to every
					// hero, then maxes the current hero's stats and skills.
					GemTracker.Instance.updateGemCount(9999, false);
					
					string[] heroes = CharacterManager.GetHeroes();
					for (int h = 0; h < heroes.Length; ++h)
					{
						GameState.CharacterDefinitions[heroes[h]].ExperiencePoints += 1000000;	
					}
					
					SetMaxStatsAndSkills();
					
					// Selects the hotspot as the current mission and records which of its missions
					// was picked in HotspotData.ForcedDebugMissionIndex.
					AvailableMission availableMission = new AvailableMission(mission.HotspotID, mission.Location, 1000.0);
					availableMission.HotspotType = mission.HotspotType;
					MissionTracker.Instance.SelectedMission = availableMission;
					HotspotData.ForcedDebugMissionIndex = mission.MissionIndex;
					
					PanelManager.Instance.RemovePanel("HeroCommandPanel");
					PanelManager.Instance.RemovePanel("HeroStatsPanel");
					PanelManager.Instance.RemovePanel("OptionsPanel");
					
					PanelManager.Instance.AddPanel("GameplayPanel");
					
					// Disabling runs OnDisable at once, which already restores input; the lines
					// below set the same flags again.
					enabled = false;
					
					UICamera uiCamera = FindObjectOfType<UICamera>();
					uiCamera.useMouse = true;
					uiCamera.useTouch = true;
					
					Application.LoadLevel(scene.MapID);
					return;
				}
			}
		}
		
		GUILayout.EndScrollView();
		
		if (GUILayout.Button("Close Debug"))
		{
			enabled = false;
		}
		
		GUILayout.Space(50.0f);
		
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();	
	}
	
	/// <summary>
	/// Sets every stat of the current hero's definition to level 10, then levels and selects four
	/// named skills for Captain Steamhammer, the Seer or the Twins; any other hero gets only the
	/// stat change. The skills are looked up by name, so each one must exist in SkillDefinitions.
	/// </summary>
	public static void SetMaxStatsAndSkills()
	{
		Dictionary<string, UpgradeableDefinition> statDefinitions = GameState.CurrentCharacterDefinition.StatDefinitions;
		foreach(KeyValuePair<string, UpgradeableDefinition> entry in statDefinitions)
		{
			entry.Value.Level = 10;	
		}
		
		Dictionary<string, UpgradeableDefinition> skillDefinitions = GameState.CurrentCharacterDefinition.SkillDefinitions;
		
		switch (GameState.CurrentHero)
		{
			case CharacterManager.Characters.CaptainSteamhammer:
			{
				skillDefinitions["HammerSlam"].Level = 1;
				skillDefinitions["HammerSlam"].IsSelected = true;
				
				skillDefinitions["Uppercut"].Level = 1;
				skillDefinitions["Uppercut"].IsSelected = true;
				
				skillDefinitions["Bash"].Level = 1;
				skillDefinitions["Bash"].IsSelected = true;
				
				skillDefinitions["Whirlwind"].Level = 1;
				skillDefinitions["Whirlwind"].IsSelected = true;
			}
			break;
				
			case CharacterManager.Characters.Seer:
			{
				skillDefinitions["EnergyOrb"].Level = 1;
				skillDefinitions["EnergyOrb"].IsSelected = true;
				
				skillDefinitions["ChaosVortex"].Level = 1;
				skillDefinitions["ChaosVortex"].IsSelected = true;
				
				skillDefinitions["ChaosStrikes"].Level = 1;
				skillDefinitions["ChaosStrikes"].IsSelected = true;
				
				skillDefinitions["ChaosWave"].Level = 1;
				skillDefinitions["ChaosWave"].IsSelected = true;
			}
			break;
				
			case CharacterManager.Characters.TheTwins:
			{
				skillDefinitions["ElectricSlam"].Level = 1;
				skillDefinitions["ElectricSlam"].IsSelected = true;
				
				skillDefinitions["Flurry"].Level = 1;
				skillDefinitions["Flurry"].IsSelected = true;
				
				skillDefinitions["SpinAttack"].Level = 1;
				skillDefinitions["SpinAttack"].IsSelected = true;
				
				skillDefinitions["JumpAttack"].Level = 1;
				skillDefinitions["JumpAttack"].IsSelected = true;
			}
			break;
		}
	}
}
