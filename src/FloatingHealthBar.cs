/*
 * Shows one character's health as a bar that follows that character, fades in when its health
 * changes and fades to a faint alpha after a set time. It listens to static health,
 * invulnerability, flee and gameplay-ready events, acts only on those for its own character, and
 * destroys itself when that character flees, dies as a non-civilian, or is missing. SetCharacter
 * attaches it, and Update does nothing until the first health change.
 */
using UnityEngine;

using CharacterStates;

public class FloatingHealthBar : NGUIWorldSpaceObject {

    public float m_activeAlpha = 1f;
    public float m_inactiveAlpha = 0.15f;
    public float m_initialAlpha = 0f;
    public float m_activeDuration = 2f;

    /// <summary>
    /// Seconds left before fading to m_inactiveAlpha; every health change resets it to
    /// m_activeDuration.
    /// </summary>
    private float m_currentActiveDuration = 0f;

    private float m_heightOffset = 0.15f;

	private Character m_character;
	private UIProgressBar m_progressBar;
	private TweenAlpha m_tweenAlpha;

	private bool m_awake;
    private bool m_characterSet;


	protected override void Awake()
	{
		base.Awake();
		
		m_progressBar = GetComponent<UIProgressBar>();
		m_tweenAlpha = GetComponent<TweenAlpha>();
		
		m_tweenAlpha.from = m_initialAlpha;
		m_tweenAlpha.to = m_initialAlpha;
	}
	
	void OnEnable() {
        // A bar whose character was set and has since been destroyed removes itself instead of
        // subscribing.
        if (m_characterSet && m_character == null)
        {
            Object.Destroy(gameObject);
            return;
        }
		Character.OnCharacterHealthChanged += OnCharacterHealthChanged;
		Character.OnCharacterInvulnerabilityChanged += OnCharacterInvulnerabilityChanged;
		StationaryFleeState.StartStationaryFleeEvent += OnCharacterFlee;
		GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
	}
	
	void OnDisable() {
		// These events are static, so the handlers are removed here to stop a disabled bar from
		// receiving them.
		Character.OnCharacterHealthChanged -= OnCharacterHealthChanged;
		Character.OnCharacterInvulnerabilityChanged -= OnCharacterInvulnerabilityChanged;
		StationaryFleeState.StartStationaryFleeEvent -= OnCharacterFlee;
		GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
	}

	private void OnCharacterFlee(Character character)
	{
		if (character != m_character)
			return;
		Destroy(gameObject);
	}
	
	private void OnGameplayManagerReady(GameplayManager gameplayManager)
	{
		if (m_character == null)
			Destroy(gameObject);
	}
	
	private void OnCharacterHealthChanged(Character character, int amount, AttackProperties atkProperties)
	{
		if (character != m_character)
			return;
		
		m_awake = true;
        m_currentActiveDuration = m_activeDuration;
        ActivateAlpha();

		UpdateDisplay();
		
		// Civilians keep their bar at zero health.
		if (m_character.Health <= 0 && !CharacterManager.IsCivilian(m_character.CharacterClass))
			Destroy(gameObject);
	}

    private void OnCharacterInvulnerabilityChanged(Character character)
    {
        if (character != m_character)
            return;

        bool invulnerable = character.IsInvulnerable;
        // While the character is invulnerable the bar and both its widgets are disabled, and they
        // return when invulnerability ends.
        m_progressBar.enabled = !invulnerable;
        m_progressBar.foregroundWidget.enabled = !invulnerable;
        m_progressBar.backgroundWidget.enabled = !invulnerable;
    }
	
	public void SetCharacter(Character character)
	{
		m_character = character;
		SetTarget(character.transform);
        // Example: a height of 2 gives an offset y of -2.15, which the base Update subtracts,
        // placing the bar 2.15 above the character's origin.
        m_offset = new Vector3(0f, -character.CharacterDefinition.Height - m_heightOffset, 0f);
		UpdateDisplay();

        m_characterSet = true;
	}

	private void UpdateDisplay()
	{
	    m_progressBar.value = m_character.Health / m_character.MaxHealth;
	}
	
	protected override void Update()
	{
		// Until the first health change the base Update is skipped, so the bar is not
		// repositioned.
		if (!m_awake)
			return;
		
		base.Update();

        if (m_currentActiveDuration > 0f)
        {
            m_currentActiveDuration -= Time.deltaTime;
            // Example: hits 1.5 seconds apart keep restarting the 2-second timer, so the fade
            // starts 2 seconds after the last hit.
            if (m_currentActiveDuration <= 0f)
            {
                DeactivateAlpha();
            }
        }
	}

	private void DeactivateAlpha()
	{
        // Both fades start from the bar's current alpha, so a fade interrupted partway resumes
        // from where it stopped.
        m_tweenAlpha.from = m_progressBar.alpha;
        m_tweenAlpha.to = m_inactiveAlpha;
		m_tweenAlpha.Play();
	}

	private void ActivateAlpha()
	{
        m_tweenAlpha.from = m_progressBar.alpha;
        m_tweenAlpha.to = m_activeAlpha;
		m_tweenAlpha.Play();
	}
}
