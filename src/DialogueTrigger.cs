/*
 * A player-activated trigger that queues a dialogue chain, built from the serialized dialogue list
 * and display type, with the DialogueManager, and that puts itself on the Trigger layer in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueTrigger : GameTrigger {

    public int m_numDialogues;
    public DialogueChain.ChainDisplayType m_dialogueDisplayType;
    public CharacterManager.CharacterType m_characterType;
    public CharacterManager.Characters m_character;
    public string m_dialogueLocId;

    public List<Dialogue> m_dialogue = new List<Dialogue>();

    void Awake() {
        gameObject.layer = LayerMask.NameToLayer( "Trigger" );
    }

    protected override void Start() {
        base.Start();
    }

    protected override void OnTrigger( Collider collider ) {
        // Overrides without calling the base, so the configured notify script gets no message.
        DialogueManager.Instance.AddDialogueChain( DialogueChain.CreateDialogChain( m_dialogue, m_dialogueDisplayType ) );
    }
}
