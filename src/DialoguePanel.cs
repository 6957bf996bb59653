/*
 * Shows a DialogueChain one line at a time, with the speaker's name, the text, and a portrait and
 * name color chosen by character. ShowDialogueChain adds the panel, sets the chain (which draws
 * the first line), stores the callback and plays the intro tweens. Each next-button click or
 * F84iCadeManager button-down advances the chain. When the chain completes, the callback runs once
 * and the panel is removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialoguePanel : MonoBehaviour
{
	/// <summary>
	/// Inspector entry that links a character to its portrait texture and name label color.
	/// </summary>
	[Serializable]
	private struct DialogueCharacter {
		public CharacterManager.Characters Character;
		public Texture Texture;
		public Color Color;
	}

    [SerializeField]
    private UIButton m_nextButton;

    [SerializeField]
    private UITexture m_speakerTexture;

    [SerializeField]
    private UILabel m_speakerNameLabel;

    [SerializeField]
    private UILabel m_speakerDialogueLabel;

    [SerializeField]
    private List<UITweener> m_introTweens;

    [SerializeField]
    private UITweener m_characterTween;

    [SerializeField]
    private List<DialogueCharacter> m_dialogueCharacters;

    /// <summary>
    /// Character of the last line shown; a change replays the portrait tween.
    /// </summary>
    private CharacterManager.Characters m_speaker;

    private DialogueChain m_dialogueChain;
    public DialogueChain DialogueChain {
        get {
            return m_dialogueChain;
        }
        // Setting the chain redraws at once, so the chain must have a current dialogue when it is
        // assigned.
        set {
            m_dialogueChain = value;
            UpdateDisplay();
        }
    }

    private Action m_onComplete;
    public Action OnComplete {
        set {
            m_onComplete = value;
        }
    }

    public static void ShowDialogueChain(DialogueChain dialogueChain, Action onComplete = null) {
        GameObject panelObj = PanelManager.Instance.AddPanel("DialoguePanel");
        DialoguePanel panel = panelObj.GetComponent<DialoguePanel>();

        panel.DialogueChain = dialogueChain;
        panel.OnComplete = onComplete;
        panel.Enter();
    }

    public void Enter() {
		int count = m_introTweens.Count;
		for (int i = 0; i < count; i++) {
			UITweener tween = m_introTweens[i];
            tween.ResetToBeginning();
            tween.Play();
        }
    }

    public void Exit() {
    }

    private void Awake() {
        EventDelegate.Add(m_nextButton.onClick, OnNextButtonPressed);
    }

    private void OnEnable() {
        F84iCadeManager.buttonDown += HandleICadeButtonDown;
    }

    private void OnDisable() {
        F84iCadeManager.buttonDown -= HandleICadeButtonDown;
    }

    /// <summary>
    /// Any button advances the dialogue, whatever its value.
    /// </summary>
    private void HandleICadeButtonDown(F84iCadeManager.iCadeState buttonValue) {
            OnNextButtonPressed();
    }

	/// <summary>
	/// Advances before checking for completion, so the click after the final line closes the panel.
	/// </summary>
	private void OnNextButtonPressed() {
		m_dialogueChain.AdvanceChain ();
		SfxLibrary.Instance.OnUiConfirm ();
		if(m_dialogueChain.IsComplete()){
			OnDialogueChainComplete();
		}
		else {
			UpdateDisplay();
		}
	}

	private void UpdateDisplay() {
		m_speakerNameLabel.text = m_dialogueChain.CurrentDialogue.Speaker;
		m_speakerDialogueLabel.text = m_dialogueChain.CurrentDialogue.Text;

		
		DialogueCharacter dialgueCharacter = GetDialougeCharacter(m_dialogueChain.CurrentDialogue.m_character);
		// Replays the portrait tween on the chain's first line or on a speaker change, so
		// consecutive lines by one character keep the portrait still.
		if (m_dialogueChain.CurrentDialogue == m_dialogueChain.DialogueList [0] || m_dialogueChain.CurrentDialogue.m_character != m_speaker) {
			m_characterTween.ResetToBeginning ();
			m_characterTween.Play ();
		}

		m_speakerTexture.mainTexture = dialgueCharacter.Texture;
		m_speakerTexture.MakePixelPerfect();

		m_speakerNameLabel.color = dialgueCharacter.Color;
		m_speaker = dialgueCharacter.Character;
	}

	/// <summary>
	/// When no entry matches, it returns the default struct: a null texture and a fully transparent
	/// black name color.
	/// </summary>
	private DialogueCharacter GetDialougeCharacter(CharacterManager.Characters character) {
		int count = m_dialogueCharacters.Count;
		for (int i = 0; i < count; i++) {
			DialogueCharacter dialogueCharacter = m_dialogueCharacters[i];
			if(dialogueCharacter.Character == character) {
				return dialogueCharacter;
			}
		}
		return default(DialogueCharacter);
	}

	/// <summary>
	/// Clears the chain, runs the callback and then clears it, and only after that removes the
	/// panel.
	/// </summary>
	private void OnDialogueChainComplete() {
		m_dialogueChain = null;
		if (m_onComplete != null) {
			m_onComplete();
			m_onComplete = null;
		}
		PanelManager.Instance.RemovePanel("DialoguePanel");
	}
}
