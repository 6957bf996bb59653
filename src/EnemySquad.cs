/*
 * Keeps a group of sleeping enemies and wakes them all the first time the squad's position comes
 * into view. Enemies that go back to sleep rejoin the list and rearm the visibility check, so the
 * squad can wake again.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySquad : MonoBehaviour
{
    private bool m_hasSpawnedFromVisiblity;

    private List<Character> m_enemyCharacters = new List<Character>();
    public void addEnemyCharacter(Character enemyCharacter)
    {
        m_enemyCharacters.Add(enemyCharacter);
        enemyCharacter.OnAwakeUpdate += new Character.AwakeUpdateHandler(OnCharacterAwakeUpdate);
    }

    public void OnCharacterAwakeUpdate(Character character)
    {
        // Only a character that reports it is not awake and is not already listed is re-added.
        if(!character.IsAwake)
        {
            if(!m_enemyCharacters.Contains(character))
            {
                m_enemyCharacters.Add(character);
                m_hasSpawnedFromVisiblity = false;
            }
        }
    }

    private void activateSquadOnVisibility()
    {
        // Activate
        for (int i = 0; i < m_enemyCharacters.Count; i++)
        {
            m_enemyCharacters[i].IsAwake = true;
        }

        // Clear
        m_enemyCharacters.RemoveAll(c => true);
    }

    void Update()
    {
        if (!m_hasSpawnedFromVisiblity)
        {
            if (GameState.IsPointWithInView(transform.position, 0f, 0f))
            {
                activateSquadOnVisibility();
                m_hasSpawnedFromVisiblity = true;
            }
        }
    }
}
