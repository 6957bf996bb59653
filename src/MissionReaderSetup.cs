/*
 * Scene component that holds the config assets in serialized fields. On Awake it constructs and
 * sets up the single MissionReader, unless Instance already returns one.
 */
using UnityEngine;

[AddComponentMenu("Hero Command/Maps/Objectives/Mission Reader")]
public class MissionReaderSetup : MonoBehaviour
{
    [SerializeField]
    private TextAsset[] m_locationObjectiveConfigFiles;

    [SerializeField]
    private TextAsset m_statRequirementDefinitions;

    // Use this for initialization
    void Awake()
    {
        if (MissionReader.Instance != null)
        {
            return;
        }

        MissionReader temp = new MissionReader(m_locationObjectiveConfigFiles, m_statRequirementDefinitions);

        temp.Setup();
    }
}
