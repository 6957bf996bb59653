/*
 * Health pickup that, after the base orb collection, heals the character by a fixed fraction and
 * raises static sound and health events.
 */
using UnityEngine;

public class HealthOrb : Orb
{
    /// <summary>
    /// 0.05 is 5 percent, the same value passed to OnHealthCollected listeners.
    /// </summary>
    private const float m_healthPercent = 0.05f;

    public delegate void SndCollectHealthHandler();
    public static event SndCollectHealthHandler OnSndHealthCollected;

    public delegate void CollectHealthHandler(float percentIncreased);
    public static event CollectHealthHandler OnHealthCollected;

    protected override void onCollected(Character character)
    {
        base.onCollected(character);
        character.onHealthOrbCollected(m_healthPercent);

        if (OnSndHealthCollected != null)
        {
            OnSndHealthCollected();
        }


        if (OnHealthCollected != null)
        {
            OnHealthCollected(m_healthPercent);  
        }
    }
}
