using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Advances all registered trails in fixed small steps, so the trail shape does not depend on frame
/// rate.
/// </summary>
public class TrailEffect : MonoBehaviour {

    // This will go through and manage all the trails attached to the TrailEffect
    // I imagine that you might have several sources for trails, such as weapons or
    // abilities. This needs to calculate the movement for all of the trails attached
    // to it.

    private float m_timer;
    /// <summary>
    /// At 0.0003 s per step, a 0.033 s frame runs about 110 sub-steps.
    /// </summary>
    private float m_animationIncrement = .0003f;

    //Reference regularly used values for trail calculations
    private float m_deltaTime = .033f;

    //This will keep track of all the trails that are attached to this TrailEffect
    private List<WeaponTrail> m_trails = new List<WeaponTrail>();

    //Updates all the trails attached to this trail
    void LateUpdate() {

        //Delta Time clamped so we don't asplode
        m_deltaTime = Mathf.Clamp( Time.deltaTime, 0f, 0.066f );

        //Time to update all the children
        UpdateTrails();
    }

    //This function will update all the trails
    void UpdateTrails() {
        //Check to make sure game is running
        if ( m_deltaTime > 0 ) {
            //Updating trails based on application speed
            while(m_timer < m_deltaTime) {
                // Each sub-step samples the trail at a time between the last frame and now.
                m_timer += m_animationIncrement;

                for(int i = 0; i <m_trails.Count; i++) {
                    //If there's duration left on the trail
                    if( m_trails[i].time > 0 ) {
                        //Itterate the trail
                        m_trails[i].Itterate( Time.time - m_deltaTime + m_timer );
                    } else {
                        //Stop the animation and clear the mesh
                        m_trails[i].ClearTrail();
                    }
                }
            }
            //After we execute, get rid of the extra m_timer time for over next calculation
            m_timer -= m_deltaTime;

            // m_timer carries the overshoot into the next frame, so no time is lost or counted
            // twice.
            for( int i = 0; i < m_trails.Count; i++ ) {
                //If there's trail left
                if( m_trails[i].time > 0 ) {
                    //Execute the final calculation of the trail mesh
                    m_trails[i].UpdateTrail( Time.time, m_deltaTime );
                }
            }
        }
    }

    public void AddTrail( WeaponTrail trail ) {
        m_trails.Add( trail );
    }
}
