/*
 * When its Character dies, this hides the alive objects, spawns a death prefab at the character's
 * position plus an offset, and turns off the character's Animator. Two routes lead there. A state
 * change to DeathState parents the spawned object to this transform. The static death event,
 * filtered to this character, leaves the object unparented. The flag lets the swap happen only
 * once, so whichever route fires first decides the parenting.
 */
using UnityEngine;

public class DeathObjectSwapper : MonoBehaviour {

    [SerializeField]
    private GameObject[] m_aliveObjects;

    [SerializeField]
    private GameObject m_deathObjectPrefab;

    [SerializeField]
    private Vector3 m_offset;

    private Animator m_deathAnimator;
    private GameObject m_deathObject;
    private Character m_character;

    private bool m_hasSpawnedDeathObject = false;

    void Start () {}

    void OnEnable() {
        m_character = GetComponent<Character>();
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
        // The flag is set before any work, so the second event returns early.
        m_hasSpawnedDeathObject = true;

        for ( int i = 0, count = m_aliveObjects.Length; i < count; ++i ) {
            m_aliveObjects[ i ].SetActive( false );
        }

        m_deathObject = ResourceFactory.InstantiateResource( m_deathObjectPrefab, false, ResourceFactory.DefaultPoolSize );
        m_deathObject.transform.position = transform.position + m_offset;
        m_deathAnimator = m_deathObject.GetComponent<Animator>();

        if ( m_character.Animator != null ) {
            m_character.Animator.enabled = false;
        }
        if ( !detach ) {
            m_deathObject.transform.parent = transform;
        }
    }
}
