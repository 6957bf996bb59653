/*
 * Ordered list of dialogue lines with a cursor. The chain counts as complete once the cursor
 * passes the last line or the list is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueChain
{
    public enum ChainDisplayType
    {
        DialogueBox,
        Fullscreen
    }

    public List<Dialogue> m_dialogueList;
    private ChainDisplayType m_chainType;
    private int m_index = 0;

    public List<Dialogue> DialogueList
	{
		get{ return m_dialogueList; }
		set { m_dialogueList = value;}
	}

    public Dialogue CurrentDialogue
    {
        // Valid only while IsComplete is false.
        get { return m_dialogueList[m_index]; }
    }

    public ChainDisplayType ChainType
    {
        get { return m_chainType; }
        set { m_chainType = value; }
    }

	public void Reset()
	{
		m_index = 0;
	}
	
	public bool IsComplete()
	{
		if(m_dialogueList == null)
		{
			return true;
		}
		
		// For three lines, indexes 0–2 are current lines and 3 means complete; an empty list is
		// complete at once.
		return m_index > m_dialogueList.Count - 1;
	}
	
	public void AdvanceChain()
	{
		if(IsComplete())
		{
			return;
		}
		
		// Guarded by IsComplete, so the cursor stops at Count.
		m_index++;
	}

	public static DialogueChain CreateDialogChain(List<Dialogue> dialogueList, ChainDisplayType type = ChainDisplayType.DialogueBox)
	{
		return new DialogueChain
		{
			DialogueList = dialogueList,
            ChainType = type
		};
	}
}
