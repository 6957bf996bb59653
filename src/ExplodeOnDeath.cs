/*
 * When its own character dies, disables the character's collider and fires the shared exploder at
 * the character's centroid. Awake caches the Character before OnEnable subscribes to its death
 * event. Start fetches the exploder from GameplayManager.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class ExplodeOnDeath : MonoBehaviour
{
    Character m_character;
    Exploder.ExploderObject m_exploderObject;

    void Awake()
    {
        m_character = gameObject.GetComponent<Character>();
    }

    void Start()
    {
        m_exploderObject = GameplayManager.Instance.ExploderObject;
    }

    void OnEnable()
    {
        m_character.OnCharacterDeath += OnCharacterDeath;
    }

    void OnDisable()
    {
        m_character.OnCharacterDeath -= OnCharacterDeath;
    }

    void OnCharacterDeath(Character character)
    {
        Debug.Log("OnCharacterDeath");
        // The handler ignores deaths of any other character.
        if(character != m_character)
        {
            return;
        }

        if(gameObject.collider != null)
        {
            // The collider is turned off so the dead body no longer collides while it explodes.
            gameObject.collider.enabled = false;
        }

        Debug.Log("Explode");
        // The shared exploder object is activated before it is moved and configured.
        Exploder.ExploderUtils.SetActive(m_exploderObject.gameObject, true);
        
        m_exploderObject.transform.position = Exploder.ExploderUtils.GetCentroid(gameObject);
        m_exploderObject.Radius = 1.0f;
        // Fragments take the layer of the dying character, converted to the layer name the
        // exploder expects.
        m_exploderObject.FragmentOptions.Layer = LayerMask.LayerToName(character.gameObject.layer);
        m_exploderObject.Explode(OnExplodeComplete);
    }

    void OnExplodeComplete(float timeMS, Exploder.ExploderObject.ExplosionState state)
    {
        Debug.Log("OnExplodeComplete");
    }

}//ends ExplodeOnDeath
