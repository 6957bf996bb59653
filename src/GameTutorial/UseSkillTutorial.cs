/*
 * Tutorial step that completes after the player uses any of the listed skills a set number of
 * times. The count restarts at zero each time the step is enabled.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GameTutorial {
    public class UseSkillTutorial : Tutorial {

        [SerializeField]
        private List<string> m_skillNames;
        
        [SerializeField]
        private int m_numRequiredUses = 1;
        
        private int m_numUses;
        
        private void OnEnable() {
            m_numUses = 0;
            Character.OnActivateSkill += OnActivateSkill;
        }

        private void OnDisable() {
            Character.OnActivateSkill -= OnActivateSkill;
        }

        private void OnActivateSkill(Skill skill) {
            if (m_skillNames.Contains(skill.SkillName)) {
                m_numUses++;
                // The check uses equality rather than >=, so completion fires once, on the use
                // that reaches the count.
                if (m_numUses == m_numRequiredUses) {
                    FireEventTutorialComplete();
                }
            }
        }
    }
}
