/*
 * Fires the configured skill each time a collider on the named layer enters this trigger.
 * NameToLayer returns -1 for an unknown layer name, so then nothing ever matches.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class ExplodingMine : MonoBehaviour {

    public Character m_character;
    public string triggerLayer = "Player";
    public string skillToActivate = "ExplodeOnProximity";

	// Use this for initialization
	void Awake () 
    {
        m_character = GetComponent<Character>();	
	}
	
	public void OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(triggerLayer))
        {
            m_character.ActivateSkill(skillToActivate, null);
        }
	}

    public void DelayedDeath()
    {
        m_character.OnDeath(true, true);
    }
}
