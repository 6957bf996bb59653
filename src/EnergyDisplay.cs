/*
 * Draws the energy meter as one dot per energy point, with a countdown to the next point. When
 * energy drops, a small "-N" dropdown slides out. Energy changes come from GameStateUpdater's
 * event and are animated. Enabling the object redraws the dots without animation, and the
 * countdown label refreshes every half second while enabled.
 */
using UnityEngine;
using System;

public class EnergyDisplay : MonoBehaviour
{
	[SerializeField]
	private UILabel m_timeRemainingLabel;
	[SerializeField]
	private UISprite[] m_energyDots;
	private bool m_initialized;
	private int m_currentEnergy;
	
	[SerializeField]
	private GameObject m_energySpentDropdown;
	[SerializeField]
	private UILabel m_energySpentDropdownCostLabel;
	[SerializeField]
	private Transform m_energySpentTweenTarget;
		
	private void OnEnable()
	{
		// On the first enable OnEnable runs before Start, so the initial draw happens in Start and
		// later enables redraw here.
		if(m_initialized)
		{
			UpdateEnergyDots();
		}
		
		m_energySpentDropdown.SetActive(false);
		
		GameStateUpdater.OnEnergyUpdated += OnEnergyUpdated;
		
		InvokeRepeating("UpdateTimeRemainingLabel", 0.0f, 0.5f);
	}
	
	private void OnDisable()
	{
		GameStateUpdater.OnEnergyUpdated -= OnEnergyUpdated;
		
		CancelInvoke("UpdateTimeRemainingLabel");
	}

	private void Start()
	{
		m_initialized = true;
		
		UpdateEnergyDots();
	}

	private void OnEnergyUpdated(int energy)
	{
		if(energy < m_currentEnergy)
		{
			// Only decreases show the dropdown. For example, going from 5 to 3 displays "-2",
			// while gains only animate dots.
			DisplayEnergySpentDropdown(m_currentEnergy - energy);
			SfxLibrary.Instance.OnUiEnergyUse();
		}
		
		UpdateEnergyDots(true);
	}

	private void UpdateTimeRemainingLabel()
	{
		// min:sec
		TimeSpan timeUntilNextEnergy = GameStateUpdater.Instance.TimeUntilNextEnergy;
		// Only the minutes and seconds parts are shown.
		string timeString = string.Format("{0:00}:{1:00}", timeUntilNextEnergy.Minutes, timeUntilNextEnergy.Seconds);

		m_timeRemainingLabel.text = "NEXT IN " + timeString;
	}

	private void UpdateEnergyDots(bool animated = false)
	{
		m_currentEnergy = GameStateUpdater.Instance.Energy;
		for(int i=0, iMax=m_energyDots.Length; i<iMax; i++)
		{
			GameObject dot = m_energyDots[i].gameObject;
			// Dot i is lit when energy is at least i+1. With 3 energy, dots 0, 1 and 2 are on.
			bool setActive = m_currentEnergy >= i+1;
			
			if(animated)
			{
				// A newly earned dot is activated at zero scale and pops up to full size.
				if(!dot.activeInHierarchy && setActive)
				{
					dot.transform.localScale = Vector3.zero;
					dot.SetActive(setActive);
					Go.to(dot.transform, .35f, new GoTweenConfig().scale(1.0f).setEaseType(GoEaseType.BackOut));
				}
				else if(dot.activeInHierarchy && !setActive)
				{
					// A lost dot shrinks to nothing and is deactivated only when the shrink
					// completes, so it stays visible while animating.
					dot.transform.localScale = Vector3.one;
					Go.to(dot.transform, .35f, new GoTweenConfig().scale(0.0f).setEaseType(GoEaseType.BackIn)
						.onComplete((AbstractGoTween obj) => {
							dot.SetActive(setActive);
						}));	
				}
			}
			else
			{
				dot.transform.localScale = Vector3.one;
				dot.SetActive(setActive);
			}
		}
	}
		
	private void DisplayEnergySpentDropdown(int energySpent)
	{
		m_energySpentDropdown.SetActive(true);
		m_energySpentDropdownCostLabel.text = "-"+energySpent.ToString();
		
		m_energySpentTweenTarget.localPosition = Vector3.zero;
		// Slides the dropdown 25 units down, then after a one-second pause moves it back to its
		// origin.
		Go.to(m_energySpentTweenTarget, .35f, new GoTweenConfig().localPosition(new Vector3(0.0f, -25.0f, 0.0f)).setEaseType(GoEaseType.BackOut)
			.onComplete((AbstractGoTween obj) => {
				Go.to(m_energySpentTweenTarget, .2f, new GoTweenConfig().setDelay(1.0f).localPosition(Vector3.zero));
		}));	
		
	}
}
