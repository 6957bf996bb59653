/*
 * Toggles objects already placed in the scene when the referenced Character dies: it hides the
 * alive objects, shows the assigned death object and, if enabled, stops the character's Animator.
 * Initialize undoes this for reuse by clearing the once-only flag, showing the alive objects again
 * and hiding the death object. The state-change and static death events both lead to the swap, and
 * the first to fire wins. Only the static-event route detaches the death object.
 */
using UnityEngine;

public class ObjectEnablerDeathListener : MonoBehaviour {

    [SerializeField]
    private Character m_character;

    [SerializeField]
    private GameObject[] m_aliveObjects;

    [SerializeField]
    private GameObject m_deathObject;

    [SerializeField]
    private Animator m_deathAnimator;

    private bool m_hasSpawnedDeathObject = false;

    [SerializeField]
    private bool m_disableCharacterAnimator = true;

    public GameObject DeathObject { get { return m_deathObject; } }

    /// <summary>
    /// Call this before reusing the character; without it the flag blocks any later swap.
    /// </summary>
    public void Initialize() {
        m_hasSpawnedDeathObject = false;

        for ( int i = 0, count = m_aliveObjects.Length; i < count; ++i ) {
            m_aliveObjects[ i ].SetActive( true );
        }

        m_deathObject.SetActive( false );
    }

    void OnEnable() {
        m_character.OnCharacterStateChanged += OnCharacterStateChanged;
        Character.CharacterDeathEvent += OnCharacterDeath;
    }

    void OnDisable() {
        m_character.OnCharacterStateChanged -= OnCharacterStateChanged;
        Character.CharacterDeathEvent -= OnCharacterDeath;
    }

    void OnCharacterDeath( Character character ) {
        if ( character == m_character ) {
            SpawnDeathObjects( true );
        }
    }

    void OnCharacterStateChanged( CharacterStates.CharacterState state ) {
        // The exact type comparison means a subclass of DeathState does not start the swap.
        if ( state.GetType() == typeof( CharacterStates.DeathState ) ) {
            SpawnDeathObjects();
        }
    }

    void SpawnDeathObjects( bool detach = false ) {
        if ( m_hasSpawnedDeathObject ) {
            return;
        }
        m_hasSpawnedDeathObject = true;

        for ( int i = 0, count = m_aliveObjects.Length; i < count; ++i ) {
            m_aliveObjects[ i ].SetActive( false );
        }

        m_deathObject.SetActive( true );

        if ( m_character.Animator != null && m_disableCharacterAnimator ) {
            m_character.Animator.enabled = false;
        }
        if ( detach ) {
            // Setting the parent to null keeps its world position, so the object stays put if the
            // character moves or is deactivated.
            m_deathObject.transform.parent = null;
        }
    }

    void Update() {
    }
}
