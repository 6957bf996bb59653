/*
 * Experience pickup: after the base orb collection runs, it grants m_experienceGained to the
 * collecting character and raises the static experience sound event.
 */
using UnityEngine;

public class ExperienceOrb : Orb
{

    public delegate void SndCollectExperienceHandler();
    public static event SndCollectExperienceHandler OnSndExperienceCollected;

    [SerializeField]
    private int m_experienceGained;

    public int ExperienceGained
    {
        get { return m_experienceGained; }
        set { m_experienceGained = value; }
    }


    protected override void onCollected(Character character)
    {
        base.onCollected(character);
        character.onExperienceOrbCollected(m_experienceGained);
        if (OnSndExperienceCollected != null)
        {
            OnSndExperienceCollected ();
        }
    }
}
