/*
 * Tutorial step that completes when the configured button is clicked, listening only while enabled
 * and playing the UI back sound after completion.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GameTutorial
{
	public class ButtonPressTutorial : Tutorial
	{
		[SerializeField] private UIButton m_button;
		
		private void OnEnable()
		{
			EventDelegate.Add(m_button.onClick, OnButtonClick);
		}
		
		private void OnDisable()
		{
			EventDelegate.Remove(m_button.onClick, OnButtonClick);
		}
		
		private void OnButtonClick()
		{
			FireEventTutorialComplete();
			SfxLibrary.Instance.OnUiBack();
		}
	}
}
