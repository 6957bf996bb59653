/*
 * Lists the current hero's skills. On each enable it creates one prefab item under the grid for
 * every skill definition, except basic attacks, which are marked selected instead, and spawn
 * types. On disable it destroys those items so the next enable starts fresh. The static Instance
 * points at the most recently awakened panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillsPanel : MonoBehaviour
{
    CharacterDefinition m_definition = null;

    [SerializeField]
    UIGrid m_grid = null;
    [SerializeField]
    GameObject m_upgradeListItemPrefab = null;

    List<CharacterSkillListItem> m_listItems = null;

    static SkillsPanel m_instance = null;
    public static SkillsPanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // If several panels awake, the last one becomes Instance.
        m_instance = this;
        m_listItems = new List<CharacterSkillListItem>();
    }

    void OnEnable()
    {
        m_definition = CharacterManager.GetCharacterDefinition(GameState.CurrentHero);

        if (m_definition != null)
        {
            foreach (KeyValuePair<string, UpgradeableDefinition> kvp in m_definition.SkillDefinitions)
            {
                UpgradeableDefinition skill = kvp.Value;
                // Contains matches a substring, so any UpgradeType that includes "BasicAttack" or
                // "Spawn" is left out of the list, and basic attacks are marked selected again on
                // every enable.
                if (skill.UpgradeType.Contains("BasicAttack"))
                {
                    skill.IsSelected = true;
                    continue;
                }
                if (skill.UpgradeType.Contains("Spawn"))
                {
                    continue;
                }

                GameObject newObject = NGUITools.AddChild(m_grid.gameObject, m_upgradeListItemPrefab);
                CharacterSkillListItem upgradeListItem = newObject.GetComponent<CharacterSkillListItem>();
                upgradeListItem.Definition = skill;
                m_listItems.Add(upgradeListItem);
            }
        }

        // Runs even when no definition is found, so the grid is laid out either way.
        m_grid.Reposition();
    }

    void OnDisable()
    {
        // Empties the list from the front, destroying every item created on enable so items do not
        // pile up across enables.
        while (m_listItems.Count > 0)
        {
            Destroy(m_listItems[0].gameObject);
            m_listItems.RemoveAt(0);
        }

        m_grid.Reposition();
    }
}
