using UnityEngine;

/* "ExplodingBarrel" attaches lifespan information to the barrel.
 * When the barrel takes a hit, the countdown into
 * an explosive event begins. */

[RequireComponent(typeof(Character))]
public class ExplodingBarrel : MonoBehaviour 
{
	
	public Character m_character; //a reference to the barrel object (own character component).
	public string skillToActivate;
	public int SecondsToExplode; // number of seconds before explosion
	public bool isCountdownStarted; //a hit has been registered, but the barrel has not exploded yet.
	public GameObject SteamPrefab;
	
	public delegate void CountdownDecrementHandler(Character character, string CountdownLabel);
	public static event CountdownDecrementHandler OnCountdownDecrement;

	void Awake()
	{
		m_character = GetComponent<Character>();
		SteamPrefab.SetActive(false);
	}

	void OnEnable()
	{
		Character.OnCharacterHealthChanged += OnCharacterHealthChanged;
	}

	void OnDisable()
	{
		Character.OnCharacterHealthChanged -= OnCharacterHealthChanged;
	}

	public void OnCountDownDecrement() {
		if (OnCountdownDecrement != null) {
			OnCountdownDecrement(m_character, SecondsToExplode.ToString());
		}
		SecondsToExplode -= 1;
		// A value of 0 or below explodes on the very first hit.
		if (SecondsToExplode <= 0) {
			m_character.ActivateSkill(skillToActivate, null);
			
			gameObject.renderer.enabled = false;
			gameObject.collider.enabled = false;

			SfxLibrary.Instance.SfxSkill("CptSteamHammerSlam");
			// Health is read before being zeroed so the damage equals what was left, e.g. 40
			// health deals 40.
			float damageAmount = m_character.Health;
			m_character.Health = 0f;
			m_character.Defense = 0f;
			AttackProperties attackProperties = new AttackProperties(damageAmount); // damages all
			m_character.ApplyDamage(attackProperties);

			Exploder.ExploderObject e = GameplayManager.Instance.ExploderObject;
			
			//Breaks and disables this object in the process
			Exploder.ExploderUtils.SetActive(e.gameObject,true);
			e.transform.position = Exploder.ExploderUtils.GetCentroid(this.gameObject);
			e.Radius = 1;
			e.FragmentOptions.Layer = LayerMask.LayerToName(m_character.gameObject.layer);
			e.Explode();
		} else { // recall
			// Invoke uses the method name as a string, so renaming the method breaks the countdown
			// silently.
			Invoke("OnCountDownDecrement",1f);
		}
	}

	public void OnCharacterHealthChanged(Character character, int amount, AttackProperties attackProperties) {
		// Any health change on another character is ignored, and so is every later hit once the
		// countdown runs, so it starts at most once.
		if(isCountdownStarted == true || character != m_character)
		return;

		isCountdownStarted = true;
		// The first tick runs at once, so the barrel goes off after SecondsToExplode - 1 more
		// seconds; 3 gives ticks at 0s, 1s and 2s.
		OnCountDownDecrement();
		SteamPrefab.SetActive(true);

	}
}
