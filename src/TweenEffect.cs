/*
 * Builds and starts a Go tween on a character, or on a named child of it, from a skill action's
 * hashtable. Duration, iteration count and an optional material float are read through Skill
 * helpers that also take event variables. Target, ease type and ping-pong are read from the
 * hashtable alone. The tween is created in the constructor. On completion it raises
 * TweenCompleteEvent with this instance, and Cleanup destroys the tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TweenEffect {
    GoTween m_tween;

    public System.Action<TweenEffect> TweenCompleteEvent;

    public TweenEffect ( Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character targetCharacter ) {
        float duration = Skill.GetActionFloatValue( actionHashtable, eventVariables, "duration", 0.0f );
        string target = Skill.GetActionStringValue( actionHashtable, "target" );
        string easeTypeString = Skill.GetActionStringValue( actionHashtable, "easetype" );
        // The cast truncates toward zero, so 2.9 becomes 2 iterations; 1 is passed as the default.
        int iterationCount = ( int )( Skill.GetActionFloatValue( actionHashtable, eventVariables, "iterations", 1.0f ) );
        var isPingPong = Skill.GetActionBoolValue( actionHashtable, "ispingpong", false );

        GameObject targetObject = targetCharacter.gameObject;

        if ( target != null ) {
            // If the child is not found, an error is logged and the tween falls back to the
            // character's own object.
            var childTargetObject = GameObjectUtils.FindChildRecursive( targetObject.transform, target );
            if ( childTargetObject == null ) {
                Debug.LogError( "Tween target child object not found" );
            } else {
                targetObject = childTargetObject.gameObject;
            }
        }

        GoEaseType easeType = GoEaseType.Linear;
        if ( !string.IsNullOrEmpty( easeTypeString ) ) {
            // Enum.Parse is case-sensitive and throws if the name is not a GoEaseType member; with
            // no name given, the ease stays Linear.
            easeType = ( GoEaseType )System.Enum.Parse( typeof( GoEaseType ), easeTypeString );
        }

        GoTweenConfig config = new GoTweenConfig();
        config.easeType = easeType;
        config.iterations = iterationCount;
        // PingPong plays back and forth across iterations, otherwise each iteration restarts from
        // the start.
        config.loopType = isPingPong ? GoLoopType.PingPong : GoLoopType.RestartFromBeginning;

        if ( actionHashtable.Contains( "materialfloatvalue" ) ) {
            float floatValue = Skill.GetActionFloatValue( actionHashtable, eventVariables, "materialfloatvalue", 0f );
            string materialFloatProperty = Skill.GetActionStringValue( actionHashtable, "materialfloatproperty" );
            config.materialFloat( floatValue, materialFloatProperty );
        }

        config.onCompleteHandler = OnTweenComplete;
        m_tween = Go.to( targetObject, duration, config );
    }

    public void Cleanup() {
        m_tween.destroy();
    }

    void OnTweenComplete( AbstractGoTween abstractTween ) {
        if(TweenCompleteEvent != null ) {
            TweenCompleteEvent(this);
        }
    }
}
