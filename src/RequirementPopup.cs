/*
 * Popup that explains one mission requirement and deactivates itself a frame after the next mouse
 * release, once the tutorial is complete.
 */
using System;
using UnityEngine;

public class RequirementPopup : MonoBehaviour
{
	[SerializeField]
	private UILabel m_textLabel;

	[SerializeField]
	private UIButton m_button;

	[SerializeField]
	private UISprite m_iconSprite;

	private Action m_onButtonPressed;

	private bool m_deactivateNextFrame;

	private bool m_canDeactivate;

	/// <summary>
	/// The dialog chooses between the variants by this flag and uses popups without a button for
	/// met requirements.
	/// </summary>
	public bool HasButton
	{
		get
		{
			return m_button != null;
		}
	}

	public Action OnButtonPressed
	{
		set
		{
			m_onButtonPressed = value;
		}
	}

	private void Awake()
	{
		if (m_button != null)
		{
			EventDelegate.Add(m_button.onClick, OnButtonClicked);
		}
	}

	public void SetText(string text)
	{
		m_textLabel.text = text;
		// Setting the text suppresses closing for the current frame, so the release that opened
		// the popup does not also close it.
		m_canDeactivate = false;
	}

	public void SetIcon(string spriteName)
	{
		m_iconSprite.spriteName = spriteName;
		m_iconSprite.MakePixelPerfect();
	}

	private void OnButtonClicked()
	{
		if (m_onButtonPressed != null)
		{
			m_onButtonPressed();
			SfxLibrary.Instance.OnUiConfirm();
		}
	}

	private void OnEnable()
	{
		m_canDeactivate = true;
		m_deactivateNextFrame = false;
	}

	/// <summary>
	/// A mouse release marks the popup, and the next Update deactivates it. The suppression is
	/// cleared at the end of each Update, so only one frame is skipped.
	/// </summary>
	private void Update()
	{
		if (m_canDeactivate)
		{
			if (m_deactivateNextFrame)
			{
				base.transform.gameObject.SetActive(false);
			}
			if (Input.GetMouseButtonUp(0) && GameTutorial.TutorialManager.Instance.TutorialComplete)
			{
				m_deactivateNextFrame = true;
			}
		}
		else
		{
			m_deactivateNextFrame = false;
		}
		if (!m_canDeactivate)
		{
			m_canDeactivate = true;
		}
	}
}
