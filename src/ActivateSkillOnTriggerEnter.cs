/*
 * Activates a skill from the owning Character against each enemy Character that enters its
 * trigger. An enemy is a character on a different team that is not allied with this one. In
 * one-shot mode, only the first such hit fires.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class ActivateSkillOnTriggerEnter : MonoBehaviour {

    [SerializeField]
    private bool m_oneShot;

    [SerializeField]
    private string m_skillId = "BasicAttack";

    private Character m_character;

    private bool m_fired;

    private void Awake() {
        m_character = GetComponent<Character>();
    }
    
    private void OnTriggerEnter(Collider otherCollider) {
        // m_fired is set only after a real activation, so contact with non-enemies does not use up
        // the one shot.
        if (m_oneShot && m_fired) {
            return;
        }

        Character enemy = otherCollider.gameObject.GetComponent<Character>();
        if (enemy != null) {
            Team team = GameplayManager.Instance.TeamManager.GetTeamById(m_character.TeamId);
            if (team.Id != enemy.TeamId && !team.IsAllied(enemy.TeamId)) {
                m_character.ActivateSkill(m_skillId, enemy);
                m_fired = true;
            }
        }
    }
}
