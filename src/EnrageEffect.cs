/*
 * A visual aura with a circle and particle systems. On enable it resets the circle's tint alpha to
 * 1, turns emission back on and, after m_circleShowDelay, shows the circle and tweens it from the
 * start to the end transform. Stop plays this in reverse: emission stops, the circle tweens back
 * and LateUpdate fades its alpha. The exit tween's finish callback then recycles the whole object
 * through ResourceFactory.
 */
using UnityEngine;

public class EnrageEffect : MonoBehaviour
{
	/// <summary>
	/// Alpha lost per second while fading: from 1.0 it reaches 0 after 2 s, the same as the default
	/// exit duration.
	/// </summary>
	private const float FadeSpeed = 0.5f; //Fade rate after expiration
	
	[SerializeField] private float m_circleShowDelay = 0.5f; //Delay before showing the circle

	[SerializeField] private float m_circleEntryDuration = 0.6f; //Entry of the circle
	[SerializeField] private float m_circleExitDuration = 2.0f; //Exit of the circle
	
	[SerializeField] private ParticleSystem[] m_systemsToAffect;
	[SerializeField] private GameObject m_circle;
	[SerializeField] private Transform m_circleStartTransform;
	[SerializeField] private Transform m_circleEndTransform;
	
	private TweenTransform m_circleTween;
	private TweenAlpha m_alphaTween;
	private Quaternion m_rotationHold;
	
	private bool m_isFading;
	private float m_currentAlpha = 1.0f;

	private void Awake()
	{
	}

	private void OnEnable()
	{
		m_isFading = false;
		m_currentAlpha = 1.0f;
		// Resetting alpha here undoes the fade left over from a previous use of a recycled object.
		Color tint = m_circle.renderer.material.GetColor( "_TintColor" );
		tint.a = m_currentAlpha;
		m_circle.renderer.material.SetColor( "_TintColor", tint );
		for( int i = 0, count = m_systemsToAffect.Length; i < count; ++i )
		{
			m_systemsToAffect[ i ].enableEmission = true;
		}
	
		Invoke( "OnCircleShowDelayElapse", m_circleShowDelay );
		// Captured once per enable and reapplied every LateUpdate, so parent rotation never turns
		// the effect.
		m_rotationHold = transform.rotation; //Keep the original rotation of the effect
	}

	private void OnCircleShowDelayElapse()
	{
		m_circle.SetActive( true );
		m_circleTween = TweenTransform.Begin(m_circle, m_circleEntryDuration, m_circleStartTransform, m_circleEndTransform);
		m_circleTween.steeperCurves = true;
		m_circleTween.method = UITweener.Method.EaseOut;
		
		for( int i = 0, count = m_systemsToAffect.Length; i < count; ++i )
		{
			ParticleSystem particleSystem = m_systemsToAffect[ i ];
			particleSystem.gameObject.SetActive( true );
		}		
	}

	public void Stop()
	{
		// Ensures a pending delayed show cannot reactivate the circle after Stop.
		CancelInvoke( "OnCircleShowDelayElapse" );
		m_circleTween = TweenTransform.Begin( m_circle, m_circleExitDuration, m_circleEndTransform, m_circleStartTransform );
		m_circleTween.steeperCurves = true;
		m_circleTween.method = UITweener.Method.EaseIn;
		// Recycling happens only through this callback, so the object stays alive for the full
		// exit duration.
		EventDelegate.Set( m_circleTween.onFinished, new EventDelegate.Callback( OnCircleExitFinish ));

		for( int i = 0, count = m_systemsToAffect.Length; i < count; ++i )
		{
			ParticleSystem particleSystem = m_systemsToAffect[ i ];
			particleSystem.enableEmission = false;
		}
		m_isFading = true;
	}
	
	private void OnCircleExitFinish()
	{
		ResourceFactory.RecycleGameObject( gameObject );
	}
	
	private void LateUpdate()
	{
		// Runs after other updates each frame, overriding any rotation inherited that frame.
		transform.rotation = m_rotationHold;

		//Fade the alpha of the circle
		if( m_isFading )
		{
			m_currentAlpha -= Time.deltaTime * EnrageEffect.FadeSpeed;
			// Clamps at 0; e.g. after 1 s of fading alpha is 0.5, after 2 s and later it stays 0.
			if ( m_currentAlpha < 0 ) m_currentAlpha = 0.0f;
			Color c = m_circle.renderer.material.GetColor( "_TintColor" );
			c.a = m_currentAlpha;
			m_circle.renderer.material.SetColor( "_TintColor", c );
		}
	}
	
}
