/*
 * Describes one upgradeable stat, identified by its type string. It holds the current level
 * against a shared maximum of 10, when the upgrade started, whether it is selected, and a
 * Hashtable of named float values. Its display name and description come from localization keys
 * built from the type.
 */
using System.Collections;

using System;

public class UpgradeableDefinition {

    public delegate void DefinitionSelectionHandler(UpgradeableDefinition definition, bool selected);
    public static event DefinitionSelectionHandler OnSelectionUpdated;

    private string m_upgradeType;

    public string UpgradeType {
        get {
            return m_upgradeType;
        }
    }

    private DateTime m_timeUpgradeStarted = DateTime.MinValue;

    public DateTime TimeUpgradeStarted {
        get {
            return m_timeUpgradeStarted;
        }
        set {
            m_timeUpgradeStarted = value;
        }
    }

    private int m_level;

    public int Level {
        get {
            return m_level;
        }
        set {
            m_level = value;
        }
    }

    private static int s_maxLevel = 10;

    public bool HasReachedMaxLevel {
        get {
            return m_level >= s_maxLevel;
        }
    }

    private bool m_isSelected;

    public bool IsSelected {
        get {
            return m_isSelected;
        }
        set {
            // Every set raises OnSelectionUpdated, even when the value does not change.
            m_isSelected = value;
            if (OnSelectionUpdated != null) {
                OnSelectionUpdated(this, m_isSelected);
            }
        }
    }

    private Hashtable m_definitionData = new Hashtable();

    public Hashtable DefinitionData {
        get {
            return m_definitionData;
        }
        set {
            m_definitionData = value;
        }
    }

    public UpgradeableDefinition(string upgradeType) {
        m_upgradeType = upgradeType;
    }

    public void setFloatValue(string name, float value) {
        m_definitionData[name] = value;
    }

    public float getFloatValue(string name) {
        if (m_definitionData.Contains(name)) {
            // The stored value is unboxed as float, so this cast throws for a non-float entry in
            // DefinitionData. A name that is not present returns 0.
            return (float) m_definitionData[name];
        }
        return 0.0f;
    }

    public string Name {
        get {
            // Keys are the upper-cased type plus a suffix. For example, type "speed" looks up
            // "SPEED_NAME" here and "SPEED_DESC" for the description.
            return Localization.Get(m_upgradeType.ToUpper() + "_NAME");
        }
    }

    public string Description {
        get {
            return Localization.Get(m_upgradeType.ToUpper() + "_DESC");
        }
    }
}
