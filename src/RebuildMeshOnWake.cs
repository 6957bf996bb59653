/*
 * On Awake, visits this transform and then each descendant depth-first, calling Verify on every
 * pb_Object it finds.
 */
using UnityEngine;

public class RebuildMeshOnWake : MonoBehaviour 
{
 	void Awake()
    { 
		ReconstructMeshRecursive(transform);
    }

    void ReconstructMeshRecursive(Transform t)
    {
        if( t.GetComponent<pb_Object>() )
            t.GetComponent<pb_Object>().Verify();
        
        foreach (Transform tr in t)
            ReconstructMeshRecursive(tr);
    }
}
