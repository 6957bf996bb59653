/*
 * Receives animation events by method name. Every handler takes a string argument that it ignores,
 * and every body is empty, so these events have no effect.
 */
using UnityEngine;

/// <summary>
/// Animation event handler.
/// </summary>
public class TwinAnimationEventHandler : MonoBehaviour {

    public void SfxComboSwing( string dontCare ) {
    }

    #region DecayingVelocity
    public void ApplyDecayingVelocity( string dontCare ) {
    }

    public void SetDecayingVelocity( string dontCare ) {
    }
    #endregion

    #region Screen shake
    public void ScreenShake( string dontCare ) {
    }

    #endregion

}
