/*
 * Pickup that is launched with a random impulse, waits 0.75 seconds, then homes in on a point one
 * unit above the player's position and collects itself on arrival. Initialize resets the follow
 * state and velocity for reuse. DrawToPlayer must supply the target, or the orb only spins.
 */
using System;
using UnityEngine;

public class Orb : Collectible
{
    const float PLAYER_HEIGHT = 1.0f;

    private static float DURATION = 2f;

    private float m_maxImpulseX = 5.0f;
    private float m_impulseY = 3.0f;
    private float m_maxImpulseZ = 5.0f;

    private float m_lerpTime;
	private bool m_isfollowing ;
	private float m_timerTillFollow;
    protected Transform m_playerTransform; 
    


    public override void Initialize()
    {
        base.Initialize();
        m_lerpTime = 0;
		m_isfollowing = false;
		m_timerTillFollow = .75f;
        m_playerTransform = null;
        transform.rigidbody.velocity = Vector3.zero;
    }

    public void AddRandomForce()
    {
        // The horizontal impulse is random within ±5 on x and z, with a fixed upward 3.
        transform.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-m_maxImpulseX, m_maxImpulseX), m_impulseY, UnityEngine.Random.Range(-m_maxImpulseZ, m_maxImpulseZ)), ForceMode.Impulse);
    }



    public void DrawToPlayer(GameObject player)
    {
        if(player != null)
        {
            m_playerTransform = player.transform;
        }
    }

    protected override void Update()
    {
        base.Update ();

        if (m_playerTransform == null)
        {
            return;
        }


		m_timerTillFollow -= Time.deltaTime;
		if(m_timerTillFollow <= 0)
		{
			if (!m_isfollowing)
			{
				m_lerpTime = Time.time;
				m_isfollowing = true;
			}

			Vector3 followPosition = m_playerTransform.position;
			followPosition.y += PLAYER_HEIGHT;

			Vector3 targetDir = followPosition - transform.position;
			float dist = targetDir.magnitude;
			// As in the shield pickup, the factor is elapsed time divided by 2 seconds per unit of
			// current distance: 3 units away after 0.6 seconds gives 0.6/6 = 0.1.
			float interval = dist * DURATION;
			if (dist != 0)
			{
				targetDir = targetDir / dist;
			}

			float elapsedTime = Time.time - m_lerpTime;
			float lerpTime = elapsedTime / interval;

			Vector3 newPosition = Vector3.Lerp(transform.position, followPosition, lerpTime);
			
			transform.position = newPosition;

			if (lerpTime >= 1)
			{
				// Collects for the gameplay manager's player character, not for the transform
				// being followed.
				onCollected(GameplayManager.Instance.PlayerCharacter);
			}
		}
    }

}
