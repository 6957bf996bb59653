/*
 * Fires a skill on a fixed timer. After an initial delay, the attached Character activates the
 * skill with no target once per tick interval, and plays an optional audio source each time.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class ActivateSkillOnTickRate : MonoBehaviour {

    [SerializeField]
    private string m_skillId = "BasicAttack";

    [SerializeField]
    private float m_initialDelay;

    private float m_timeUntilFire;

    [SerializeField]
    private float m_tickRate = 0.25f;

    private Character m_character;

    private MixedAudioSource m_mixedAudio;

    private void Awake() {
        m_character = GetComponent<Character>();
        if (GetComponent<MixedAudioSource>() != null)
        {
            m_mixedAudio = GetComponent<MixedAudioSource>();
        }
        // The default initial delay is zero, so the first Update already fires.
        m_timeUntilFire = m_initialDelay;
    }

    private void Update() {
        m_timeUntilFire -= Time.deltaTime;
        if (m_timeUntilFire <= 0f) {
            m_character.ActivateSkill(m_skillId, null);
            // The timer is reset to the tick rate rather than having it added, so any overshoot is
            // dropped. For example, a 0.3 s frame with a 0.25 s rate still fires only once.
            m_timeUntilFire = m_tickRate;
            if (m_mixedAudio != null) {
                m_mixedAudio.aSource.Play();
            }
        }
    }
}
