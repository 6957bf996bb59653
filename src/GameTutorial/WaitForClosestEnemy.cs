/*
 * Tutorial step that completes when the enemy nearest the player's hero, within the search range,
 * is of a chosen character class. The check runs every frame.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GameTutorial {
    public class WaitForClosestEnemy : Tutorial {

        [SerializeField]
        private CharacterManager.Characters m_desiredEnemy;

        [SerializeField]
        private float m_maxSearchDistance = 25f;
        private Character m_hero;

        private void OnEnable() {
            if (GameplayManager.Instance) {
                m_hero = GameplayManager.Instance.PlayerCharacter;
            }
        }

        private void Update() {
            if (!m_hero) {
                return;
            }
            Vector3 heroPos = m_hero.transform.position;
            // closestDistance is first set from the first enemy in the loop, so its starting value
            // of zero is never compared.
            float closestDistance = 0.0f;
            Character closestEnemy = null;
            List<Character> enemies = m_hero.GetEnemiesWithinRange(m_maxSearchDistance, true);
            int numEnemies = enemies.Count;
            for (int i = 0; i < numEnemies; i++) {
                Character enemy = enemies[i];
                if (closestEnemy == null) {
                    closestEnemy = enemy;
                    closestDistance = Vector3.Distance(enemy.transform.position, heroPos);
                }
                else {
                    float currentDistance = Vector3.Distance(enemy.transform.position, heroPos);
                    // Strict less-than keeps the earlier enemy on a tie. For example, with two
                    // enemies both 4 units away, the first in the list stays nearest.
                    if (currentDistance < closestDistance) {
                        closestEnemy = enemy;
                        closestDistance = currentDistance;
                    }
                }
            }

            if (closestEnemy != null) {
                // Completion fires in every frame where the match holds, not just the first.
                if (closestEnemy.CharacterClass == m_desiredEnemy) {
                    FireEventTutorialComplete();
                }
            }
        }
    }
}
