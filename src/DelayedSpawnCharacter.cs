/*
 * Spawns the configured character at this object's position and rotation m_delay seconds after
 * each enable. The serialized flags are passed straight through to Character.SpawnCharacter.
 * Disabling the object cancels a pending spawn, and re-enabling it starts the full delay again.
 */
using UnityEngine;

public class DelayedSpawnCharacter : MonoBehaviour
{
    [SerializeField] private float m_delay;
    [SerializeField] private CharacterManager.Characters m_character;
    [SerializeField] private bool m_shouldCalculateStatsByLevel;
    [SerializeField] private bool m_shouldWakeUp;
    [SerializeField] private bool m_shouldPool;
    [SerializeField] private bool m_isPlayerControlled;
    [SerializeField] private bool m_playSpawnAnimation = true;

    private void OnEnable()
    {
        Invoke("SpawnCharacter", m_delay);
    }

    private void OnDisable()
    {
        CancelInvoke("SpawnCharacter");
    }
    
    private void SpawnCharacter()
    {
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;

        Character.SpawnCharacter(m_character, position, rotation, m_shouldCalculateStatsByLevel, m_shouldWakeUp, m_playSpawnAnimation, m_shouldPool, m_isPlayerControlled);
    }
}
