/*
 * Describes a mission's objective by its id, type and localization keys. MissionReader builds one
 * per mission from the config.
 */
using UnityEngine;

public class ObjectiveData
{


    private string m_id;
    private ObjectiveType m_type;
    private string m_nameStringKey;
    private string m_descriptionStringKey;

    public ObjectiveData(string id, ObjectiveType type, string nameKey, string descriptionKey)
    {
        m_id = id;
        m_type = type;
        m_nameStringKey = nameKey;
        m_descriptionStringKey = descriptionKey;
    }

    public string ID
    {
        get { return m_id; }
    }

    public ObjectiveType Type
    {
        get { return m_type; }
    }

    public bool IsPrimaryObjective
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// An empty or null key falls back to the ObjectiveType name. Otherwise the key is looked up
    /// through Localization.
    /// </summary>
    public string Name
    {
        get
        {
            if (string.IsNullOrEmpty(m_nameStringKey))
            {
                return Type.ToString();
            }
            else
            {
                return Localization.Get(m_nameStringKey);
            }
            
        }
    }

    public string Description
    {
        get
        {
            if (string.IsNullOrEmpty(m_descriptionStringKey))
            {
                return Type.ToString();
            }
            else
            {
                return Localization.Get(m_descriptionStringKey);
            }

        }
    }

    /// <summary>
    /// Experience grows by 100 per index: index 0 gives 100 and index 2 gives 300.
    /// </summary>
    public static int GetExperienceValueForStatIndex(int index = 0)
    {
        return 100 + 100 * (int)index;
    }
}
