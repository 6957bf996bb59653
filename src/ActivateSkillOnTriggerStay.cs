/*
 * Repeats a skill while at least one enemy Character is inside the trigger. Enemies are added to a
 * list on trigger enter and removed on trigger exit or when any character raises the death event.
 * While the list is non-empty, Update counts down and fires the untargeted skill once per tick
 * interval.
 */
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Character))]
public class ActivateSkillOnTriggerStay : MonoBehaviour {

    [SerializeField]
    private string m_skillId = "BasicAttack";

    [SerializeField]
    private float m_tickRate = 0.25f;

    private float m_timeUntilFire;

    private Character m_character;

    private List<Character> m_charactersInTrigger;

	private void Awake() {
        m_character = GetComponent<Character>();
        m_charactersInTrigger = new List<Character>();
	}
    
    private void OnEnable() {
        Character.CharacterDeathEvent += OnCharacterDeath;
    }

    private void OnDisable() {
        Character.CharacterDeathEvent -= OnCharacterDeath;
    }

    private void OnTriggerEnter(Collider otherCollider) {
        Character enemy = GetEnemyCharacterFromCollider(otherCollider);
        if (enemy != null) {
            // The IndexOf check keeps the list free of duplicates, for example when enter fires
            // twice for the same character.
            if (m_charactersInTrigger.IndexOf(enemy) == -1) {
                m_charactersInTrigger.Add(enemy);
            }
        }

    }

    private void Update() {
        if (m_charactersInTrigger.Count == 0) {
            return;
        }

        // m_timeUntilFire starts at zero, so the first enemy to enter is hit on the next frame.
        m_timeUntilFire -= Time.deltaTime;
        if (m_timeUntilFire <= 0f) {
            m_character.ActivateSkill(m_skillId, null);
            m_timeUntilFire = m_tickRate;
        }
    }
    
    private void OnTriggerExit(Collider otherCollider) {
        Character enemy = GetEnemyCharacterFromCollider(otherCollider);
        if (enemy != null) {
            m_charactersInTrigger.Remove(enemy);
            if (m_charactersInTrigger.Count == 0) {
                // When the last enemy leaves, the timer is zeroed, so the next arrival is hit at
                // once instead of waiting out the old countdown.
                m_timeUntilFire = 0f;
            }
        }
    }

    private void OnCharacterDeath(Character character) {
        // List.Remove just returns false for a character that is not in the list, so deaths
        // anywhere else need no check.
        m_charactersInTrigger.Remove(character);
    }

    private Character GetEnemyCharacterFromCollider(Collider collider) {
        Character enemy = collider.gameObject.GetComponent<Character>();
        if (enemy != null && !enemy.Dead) {
            Team team = GameplayManager.Instance.TeamManager.GetTeamById(m_character.TeamId);
            if (team.Id != enemy.TeamId && !team.IsAllied(enemy.TeamId)) {
                return enemy;
            }
        }
        return null;
    }
}
