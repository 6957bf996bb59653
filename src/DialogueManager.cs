/*
 * Lazily created singleton that plays queued dialogue chains one line at a time. The chain at the
 * head of the queue is the current one. SetDialogue restarts the duration timer and raises
 * DialogueSet, and Update counts the timer down, raises DialogueDurationElapsed and advances. A
 * finished chain is dequeued so the next one starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueManager : MonoBehaviour 
{
    public delegate void DialogueManagerHandler(Dialogue dialogue, DialogueChain.ChainDisplayType displayType);
    public static event DialogueManagerHandler DialogueSet;
    public static event DialogueManagerHandler DialogueDurationElapsed;

    private static DialogueManager m_instance = null;

	private DialogueChain m_currentDialogueChain;
	private float m_currentDialogueDuration;
	private List<DialogueChain> m_dialogueChainQueue = new List<DialogueChain>();
	
	public static DialogueManager Instance
	{
		get
		{
			if(m_instance == null)
			{
				GameObject managerObject = new GameObject("DialogueManager");
				managerObject.AddComponent<DialogueManager> ();
				m_instance = managerObject.GetComponent<DialogueManager>();
			}
			return m_instance;
		}
	}

	public DialogueChain CurrentDialogueChain
	{
		get {return m_currentDialogueChain;	}
	}
	
	public void AddDialogueChain(DialogueChain chain)
	{
		// A fullscreen chain drops every queued chain, including the one playing, so it starts
		// immediately.
		if(chain.ChainType == DialogueChain.ChainDisplayType.Fullscreen)
		{
			m_dialogueChainQueue.Clear();
		}

		m_dialogueChainQueue.Add(chain);
		// Only a chain added to an empty queue starts here; later ones wait until the head
		// finishes.
		if(m_dialogueChainQueue.Count == 1)
		{
			m_currentDialogueChain = chain;
			SetDialogue();
		}
	}

	public void ClearDialogueChains()
	{
		m_currentDialogueChain = null;
		m_dialogueChainQueue.Clear();
	}
	
	/// <summary>
	/// Sets the current dialogue duration
	/// </summary>
	private void SetDialogue()
	{
		// Always reads the queue head, so the current chain follows queue order.
		m_currentDialogueChain = m_dialogueChainQueue[0];
		m_currentDialogueDuration = m_currentDialogueChain.CurrentDialogue.m_duration;
		
        if(DialogueSet != null)
        {
            DialogueSet(m_currentDialogueChain.CurrentDialogue, m_currentDialogueChain.ChainType);
        }
		
	}
	
	private void AdvanceDialogueChains()
	{	
		if(m_dialogueChainQueue.Count > 0)
		{
			m_dialogueChainQueue.RemoveAt(0);
			
			if(m_dialogueChainQueue.Count > 0)
			{
				//set the current chain to the next in the queue
				
				SetDialogue();
			}
		}
	}

	private void AdvanceCurrentChain()
	{
		m_currentDialogueChain.AdvanceChain();
		if(m_currentDialogueChain.IsComplete())
		{
			AdvanceDialogueChains();
		}
		else
		{
			SetDialogue();
		}
	}

	void Update()
	{
		// A line with a duration of zero or less is not counted down, so it does not advance by
		// time. After the last chain finishes, that chain stays referenced but its timer is spent,
		// so nothing happens.
		if(m_currentDialogueChain != null && m_currentDialogueDuration > 0)
		{
			m_currentDialogueDuration -= Time.deltaTime;
			if(m_currentDialogueDuration <= 0)
			{
			    if(DialogueDurationElapsed != null)
                {
                    DialogueDurationElapsed(m_currentDialogueChain.CurrentDialogue, m_currentDialogueChain.ChainType);
                }
				AdvanceCurrentChain();
			}
		}
	}
}
