/*
 * Drives a trap Character, found on this object or its children and made invulnerable, by
 * switching one skill on and off with Invoke timers. Start picks the skill name from isStunTrap
 * and isSingleBeam. When the linked SpawnPoint reports that all its spawned characters are killed,
 * the pending toggles are cancelled and a switch-off is scheduled.
 */
using UnityEngine;

public class LaserTrap : MonoBehaviour {

    public GameObject TrapObject;
    public bool isStunTrap;
    public bool isSingleBeam;
    public bool isTimed = true;
    public float CycleTime;
    public float CycleStartOffset;
    public SpawnPoint disableTrapSpawnPoint;
    private string skillToActivate;
    private Character m_character;

    void OnEnable()
    {
        if (disableTrapSpawnPoint != null)
        {
            disableTrapSpawnPoint.OnAllSpawnedCharactersKilled += SpawnPointFinishedTrapOff;
        }
    }

    void OnDisable()
    {
        if (disableTrapSpawnPoint != null)
        {
            disableTrapSpawnPoint.OnAllSpawnedCharactersKilled -= SpawnPointFinishedTrapOff;
        }
    }

    void Start () {
        m_character = gameObject.GetComponentInChildren<Character>();
        m_character.IsInvulnerable = true;
        // Invoke never runs the method during this call, so skillToActivate is set below before
        // the first TrapOn runs.
        Invoke("TrapOn", CycleStartOffset);
        if (isStunTrap)
        {
            if (isSingleBeam)
            {
                skillToActivate = "TrapStunSingle";
            }else
            {
                skillToActivate = "TrapStun";
            }
        }else 
        { 
            if (isSingleBeam)
            {
                skillToActivate = "TrapDamageSingle";
            }else
            {
                skillToActivate = "TrapDamage";

            }
        }
	}
	
    public void TrapOn ()
    {
        m_character.ActivateSkill(skillToActivate, null);
        if (isTimed)
        {
            // TrapOn and TrapOff schedule each other. With CycleStartOffset 1 and CycleTime 2, the
            // trap turns on at 1s, off at 3s and on again at 5s. With isTimed false it is switched
            // on once and stays on until something calls TrapOff.
            Invoke("TrapOff", CycleTime);
        }
    }

    public void TrapOff()
    {
        m_character.DeactivateSkill(skillToActivate);
        if (isTimed)
        {
            Invoke("TrapOn", CycleTime);
        }
    }

    public void SpawnPointFinishedTrapOff(SpawnPoint spawnPoint)
    {
        CancelInvoke("TrapOn");
        CancelInvoke("TrapOff");
        Invoke("TrapOff", 1.5f);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
