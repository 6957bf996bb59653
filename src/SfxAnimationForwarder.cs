/*
 * Relays sound requests by name to the SfxLibrary singleton, with one public method per sound
 * category. Each method takes a single string, so it can be called from Unity animation events or
 * SendMessage. Each call does nothing when no SfxLibrary instance exists.
 */
using UnityEngine;

public class SfxAnimationForwarder : MonoBehaviour {
	public void SfxBodyFall (string soundName)
	{
		// The instance is looked up on every call rather than cached, so a library created later
		// is picked up.
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxBodyFall(soundName);
		}
	}

	public void SfxCutscene (string soundName)
	{
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxCutscene(soundName);
		}
	}

	public void SfxComboSwing(string attackName)
	{
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxComboSwing(attackName);
		}
	}

	public void SfxComboImpact(string impactName)
	{
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxComboImpact(impactName);
		}
	}

	public void SfxFootstep(string footName)
	{
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxFootstep(footName);
		}
	}

	public void SfxSkill(string skillName)
	{
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxSkill(skillName);
		}
	}

	public void SfxSpawn(string spawnName)
	{
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxSpawn(spawnName);
		}
	}

	public void SfxRange(string rangeName)
	{
		if (SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.SfxRange(rangeName);
		}
	}

    public void SfxVictory(string sfxVictory)
    {
        if (SfxLibrary.Instance != null)
        {
            SfxLibrary.Instance.SfxVictory(sfxVictory);
        }
    }

	public void VoAttack (string voName)
	{
		if(SfxLibrary.Instance != null)
		{
			SfxLibrary.Instance.VoAttack(voName);
		}
	}
}
