/*
 * Loads every hotspot and mission definition from per-location JSON resources, and per-hero stat
 * requirements from an XML asset, then answers lookups over them. Only one reader exists: the
 * constructor stores itself in the static field and throws on a second construction, and Instance
 * relies on a MissionReaderSetup component to create it. Setup must run before HotspotData is
 * read. For each Location enum name it decodes the matching config, builds HotspotData with its
 * MissionData, ObjectiveData, dialogue and SpawnGroupData, and then parses the stat requirements.
 * Lookups scan lists linearly, and a missing stat requirement yields an all-zero one instead of
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class MissionReader
{
    /// <summary>
    /// Prefixed to each Location enum name to form the resource path that Setup loads.
    /// </summary>
    public const string HotspotConfigPath = "ConfigFiles/";

	private TextAsset[] m_objectiveConfigFiles;
    private TextAsset m_statRequirementDefinitions;
	private bool m_isSetup;
	private List<HotspotData> m_hotspotData;
    private Dictionary<CharacterManager.Characters, List<MissionStatRequirements>> m_missionStatRequirementsMap;

    private static MissionReader m_instance = null;
    /// <summary>
    /// When no reader exists and no MissionReaderSetup is in the scene, this instantiates the
    /// prefab loaded from Resources as "MissionReaderSetup" and adds the component. The returned
    /// value is whatever m_instance holds afterwards, and only the constructor sets it.
    /// </summary>
    public static MissionReader Instance
    {
        get
        {
            if (m_instance == null)
            {
                MissionReaderSetup setup = UnityEngine.Object.FindObjectOfType<MissionReaderSetup>();
                if (setup == null)
                {
                    GameObject setupPrefab = (GameObject)GameObject.Instantiate(Resources.Load("MissionReaderSetup"));
                    setup = setupPrefab.AddComponent<MissionReaderSetup>();
                }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Registers itself as the instance before storing the assets. A second construction throws, so
    /// only the first setup component can create a reader. Setup is not called here.
    /// </summary>
    public MissionReader(TextAsset[] objectiveConfigFiles, TextAsset statRequirementDefinitions)
    {
        Debug.Log("MissionReader()");

        if (m_instance != null)
        {
            throw new System.Exception("Cannot instantiate more than one instance of MissionReader");
        }

        m_instance = this;

        m_objectiveConfigFiles = objectiveConfigFiles;
        m_statRequirementDefinitions = statRequirementDefinitions;
        m_hotspotData = new List<HotspotData>();
        m_missionStatRequirementsMap = new Dictionary<CharacterManager.Characters, List<MissionStatRequirements>>();
    }

    /// <summary>
    /// Groups requirements by character, creating the list on first use and keeping insertion
    /// order. Two entries with the same index are both kept, and lookup returns the first.
    /// </summary>
    public void AddMissionStatRequirements(MissionStatRequirements missionStatRequirements)
    {
        if (!m_missionStatRequirementsMap.ContainsKey(missionStatRequirements.Character))
        {
            m_missionStatRequirementsMap.Add(missionStatRequirements.Character, new List<MissionStatRequirements>());
        }

        List<MissionStatRequirements> missionStatRequirementsList = m_missionStatRequirementsMap[missionStatRequirements.Character];
        missionStatRequirementsList.Add(missionStatRequirements);
    }

    /// <summary>
    /// Searches the hero's list for a matching Index. If the hero has no list or no match, it
    /// returns a new requirement with that index and all four stats at 0, so callers never receive
    /// null.
    /// </summary>
    public MissionStatRequirements GetMissionStatRequirementsByIndex(CharacterManager.Characters character, int index)
    {
        List<MissionStatRequirements> missionStatRequirement;
        if (m_missionStatRequirementsMap.TryGetValue(character, out missionStatRequirement))
        {
            for (int i = 0; i < missionStatRequirement.Count; i++)
            {
                MissionStatRequirements requirement = missionStatRequirement[i];
                if (requirement.Index == index)
                {
                    return requirement;
                }
            }
        }

        MissionStatRequirements emptyRequirement = new MissionStatRequirements(character, index, 0, 0, 0, 0);

        return emptyRequirement;
    }

    public bool IsSetup
    {
        get { return m_isSetup; }
    }

	public List<HotspotData> HotspotData
	{
		get
		{
			AssertSetup();
			return m_hotspotData;
		}
	}

	/// <summary>
	/// The setup flag is set before any loading, so HotspotData stops asserting even if parsing
	/// throws partway through.
	/// </summary>
	public void Setup()
	{
		Debug.Log("MissionReader.Setup()");
		m_isSetup = true;

		string[] locationIds = Enum.GetNames(typeof(Location));

		// Load files
		for (int locationId = 0; locationId < locationIds.Length; locationId++)
		{
            string path = HotspotConfigPath + locationIds[locationId];
            TextAsset configAsset = ResourceFactory.LoadResource<TextAsset>(path);
			// The text is decoded before the resource is unloaded. Only the decoded hashtable is
			// used after that.
			Hashtable decoded = (Hashtable) MiniJSON.jsonDecode(configAsset.text);
            ResourceFactory.UnloadResource(path);
			// Required arrays are cast directly. If "hotspots", "missions",
			// "requiredmissionstocomplete" or "spawngroups" is missing, the cast gives null and
			// the Count access throws.
			ArrayList hotspots = (ArrayList) decoded["hotspots"];

			int numHotspots = hotspots.Count;

			for (int i = 0; i < numHotspots; i++)
			{
				Hashtable hotspot = (Hashtable) hotspots[i];

                string id = (string)hotspot["id"];
                // Enum.Parse throws ArgumentException for any name not defined in the enum. This
                // applies to location, type, rewardtype, objectivetype and character strings
                // alike.
                Location location = (Location)Enum.Parse(typeof(Location), (string)hotspot["location"]);
                HotspotType type = (HotspotType)Enum.Parse(typeof(HotspotType), (string)hotspot["type"]);
                HotspotData currentHotspotData = new HotspotData(id, type, location);

				m_hotspotData.Add(currentHotspotData);

				ArrayList missions = (ArrayList) hotspot["missions"];
				for (int missionIndex = 0, count = missions.Count; missionIndex < count; missionIndex++)
				{
					Hashtable mission = (Hashtable) missions[missionIndex];

                    string missionObjectiveId = (string)mission["id"];
                    // The MissionData id is the Name of the ObjectiveID asset loaded from
                    // Resources under "Objectives/". The raw config id goes to ObjectiveData
                    // instead. If no asset exists at that path, Resources.Load returns null and
                    // reading Name throws.
                    ObjectiveID objectiveId = (ObjectiveID)Resources.Load("Objectives/" + missionObjectiveId);
                    string missionId = objectiveId.Name;

                    string sceneId = (string)mission["scene"];
                    // Optional keys are read with the fallback passed as the second argument.
                    string startCutscene = mission.GetString("startcutscene", string.Empty);
                    string endCutscene = mission.GetString("endcutscene", string.Empty);

                    MissionData data = new MissionData(missionId, sceneId, startCutscene, endCutscene);

					// The mission joins the hotspot before its fields are filled. Its position
					// follows the config array and decides which completion count selects it.
					currentHotspotData.MissionData.Add(data);
					data.StatRequirementIndex = mission.GetInt("statrequirementindex", 0);
					data.SkillRequirement = (string) mission["skillrequirement"];

					string rewardValue = (string) mission["reward"];
					// A reward is built only for a non-empty "reward" string, and then
					// "rewardtype" must also be present. Otherwise Reward stays null.
					if (!string.IsNullOrEmpty(rewardValue))
					{
						RewardType rewardType = (RewardType) Enum.Parse(typeof (RewardType), (string) mission["rewardtype"]);
						data.Reward = new MissionReward(rewardType, rewardValue);
					}

					ArrayList requiredMissionsToComplete = (ArrayList) mission["requiredmissionstocomplete"];
					for (int i2 = 0, count2 = requiredMissionsToComplete.Count; i2 < count2; i2++)
					{
						data.RequiredMissionsToComplete.Add((string) requiredMissionsToComplete[i2]);
					}
					// "isstory" is unboxed directly, so it must be present as a JSON boolean. A
					// missing key throws NullReferenceException and another type throws
					// InvalidCastException.
					data.IsStoryMission = (bool) mission["isstory"];
					data.IsFinalStoryMission = mission.GetBool("isfinalstory", false);
					data.IsStanLeeMission = mission.GetBool("isstanleemission", false);

					ObjectiveType objectiveType = (ObjectiveType) Enum.Parse(typeof (ObjectiveType), (string) mission["objectivetype"]);
					string nameKey = (string) mission["namestringkey"];
					string descriptionKey = (string) mission["descriptionstringkey"];
					ObjectiveData objectiveData = new ObjectiveData(
						missionObjectiveId,
						objectiveType,
						nameKey,
						descriptionKey);

					// Each mission gets exactly one objective, which therefore also becomes its
					// primary objective.
					data.RegisterObjective(objectiveData);

					// Load dialogue
					data.StartDialogueList = LoadDialogue(mission, "startdialogue");
					data.EndDialogueList = LoadDialogue(mission, "enddialogue");
				}

				ArrayList spawnGroups = (ArrayList)hotspot["spawngroups"];
				for (int spawnGroupIndex = 0, count = spawnGroups.Count; spawnGroupIndex < count; spawnGroupIndex++)
				{
					Hashtable spawnGroup = (Hashtable)spawnGroups[spawnGroupIndex];
					string spawnGroupId = (string)spawnGroup["id"];
					string meleeGroup = (string)spawnGroup["melee"];
                    string rangedGroup = (string)spawnGroup["ranged"];

					SpawnGroupData spawnGroupData = new SpawnGroupData(spawnGroupId, meleeGroup, rangedGroup);
					currentHotspotData.SpawnGroupData.Add(spawnGroupData);
				}
			}
		}

		// Runs after all location files, so stat requirements are available only once every
		// hotspot has loaded.
		LoadStatRequirements();
	}

	/// <summary>
	/// Each entry needs "character" and "locstringid", and every Dialogue gets the same third
	/// argument, 3f. An empty array yields an empty list.
	/// </summary>
	private List<Dialogue> LoadDialogue(Hashtable mission, string key)
	{
		ArrayList arrayList = mission.GetArrayList(key);
		int count = arrayList.Count;
		List<Dialogue> dialogueList = new List<Dialogue>(count);

		for (int i = 0; i < count; i++)
		{
			Hashtable dialogueTable = (Hashtable) arrayList[i];
			CharacterManager.Characters character = (CharacterManager.Characters) Enum.Parse(
				typeof (CharacterManager.Characters),
				(string) dialogueTable["character"]);
			string locstringid = (string) dialogueTable["locstringid"];
			Dialogue dialogue = new Dialogue(character, locstringid, 3f);
			dialogueList.Add(dialogue);
		}

		return dialogueList;
	}

	/// <summary>
	/// The root's element children are heroes identified by a "name" attribute, and non-element
	/// children such as comments are skipped. Each hero's statRequirement elements are numbered
	/// from 0 in document order, so three of them get indexes 0, 1 and 2.
	/// </summary>
	private void LoadStatRequirements()
	{
		XmlDocument statRequirementsXmlDocument = new XmlDocument();
        statRequirementsXmlDocument.LoadXml(m_statRequirementDefinitions.text);

		XmlNodeList heroRequirements = statRequirementsXmlDocument.DocumentElement.ChildNodes;
		for (int heroIndex = 0, heroCount = heroRequirements.Count; heroIndex < heroCount; heroIndex++)
		{
			int statRequirementIndex = 0;

			XmlNode heroNode = heroRequirements[heroIndex];
			if (heroNode.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			XmlNodeList statRequirements = heroNode.ChildNodes;
			string heroName = heroNode.Attributes["name"].Value;

			CharacterManager.Characters character = (CharacterManager.Characters) Enum.Parse(typeof (CharacterManager.Characters), heroName);

			for (int statRequirementsIndex = 0, count = statRequirements.Count; statRequirementsIndex < count; statRequirementsIndex++)
			{
				XmlNode statRequirementNode = statRequirements.Item(statRequirementsIndex);

				// Any other child node is skipped without advancing the index, so the numbering
				// counts only statRequirement elements.
				if (statRequirementNode.Name != "statRequirement")
				{
					continue;
				}

				// All four attributes are required. A missing one throws NullReferenceException,
				// and a non-integer value makes int.Parse throw FormatException.
				int attackValue = int.Parse(statRequirementNode.Attributes["attack"].Value);
				int defenseValue = int.Parse(statRequirementNode.Attributes["defense"].Value);
				int healthValue = int.Parse(statRequirementNode.Attributes["health"].Value);
				int criticalChanceValue = int.Parse(statRequirementNode.Attributes["criticalChance"].Value);

				MissionStatRequirements statRequirement = new MissionStatRequirements(character, statRequirementIndex, attackValue, defenseValue, healthValue, criticalChanceValue);

				AddMissionStatRequirements(statRequirement);

				statRequirementIndex++;
			}
		}
	}

    /// <summary>
    /// Returns the first hotspot with an exactly matching id, or null if none matches.
    /// </summary>
    public HotspotData GetHotspotDataById(string id)
    {
        for (int i = 0, count = m_hotspotData.Count; i < count; i++)
        {
            HotspotData hotspotData = m_hotspotData[i];
            if (hotspotData.Id == id)
            {
                return hotspotData;
            }
        }

        return null;
    }

    /// <summary>
    /// A hotspot is added once per mission in that scene. Two missions sharing the scene put the
    /// same hotspot in the result twice.
    /// </summary>
    public List<HotspotData> GetHotspotDataBySceneName(string id)
    {
        List<HotspotData> toReturn = new List<HotspotData>();

        for (int i = 0, count = m_hotspotData.Count; i < count; i++)
        {
            HotspotData hotspotData = m_hotspotData[i];
            for (int j = 0, countJ = hotspotData.MissionData.Count; j < countJ; j++)
            {
                MissionData missionData = hotspotData.MissionData[j];
                if (missionData.SceneId == id)
                {
                    toReturn.Add(hotspotData);
                }
            }
        }

        return toReturn;
    }

	/// <summary>
	/// Called by the HotspotData getter. It checks only the flag that Setup sets on entry.
	/// </summary>
	private void AssertSetup()
	{
		DebugUtils.Assert(IsSetup, "Must call Setup on MissionReader first");
	}
}
