/*
 * Turns a Character into a one-shot projectile. The first time that Character's health changes, it
 * activates the configured skill, passing the attacker. It can then hide the object and disable
 * its collider, and three seconds later kill it through the KillParentCharacter skill.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class EnviroProjectile : MonoBehaviour {

    public delegate void CountdownDecrementHandler(Character character, string CountdownLabel);
    public static event CountdownDecrementHandler OnCountdownDecrement;

    public Character m_character;
    public string skillToActivate;
    private bool isProjectileLaunched = false;
    public bool isDestoyedOnLaunch = true;

	void Awake () 
    {
        m_character = GetComponent<Character>();	
	}

    void OnEnable()
    {
        // The event is static and fires for every Character, so the handler filters on
        // m_character. Unsubscribing in OnDisable stops disabled objects from reacting.
        Character.OnCharacterHealthChanged += OnCharacterHealthChanged;
    }

    void OnDisable()
    {
        Character.OnCharacterHealthChanged -= OnCharacterHealthChanged;
    }

    public void LaunchProjectile(Character attackerCharacter)
    {
        if (!isProjectileLaunched)
        {
            m_character.ActivateSkill(skillToActivate, attackerCharacter);
            // Set right after activation, so any later health change does nothing.
            isProjectileLaunched = true;
            if (isDestoyedOnLaunch)
            {
                m_character.gameObject.renderer.enabled = false;
                m_character.gameObject.collider.enabled = false;
                Invoke("DelayedDeath", 3);
            }
        }
    }

    public void DelayedDeath()
    {
        m_character.ActivateSkill("KillParentCharacter", null);
    }

    public void OnCharacterHealthChanged(Character character, int amount, AttackProperties attackProperties)
    {
        // Check to make sure that this Character's HP was affected, or return early
        if (character != m_character)
            return;

        LaunchProjectile(attackProperties.Attacker);
        Debug.Log("Launch");
    }
}
