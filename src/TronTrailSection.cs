/*
 * Holds one trail sample: a position, an up direction and a time.
 */
using UnityEngine;

class TronTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;
    
    public TronTrailSection () {
    }
    
    public TronTrailSection (Vector3 p, float t)
    {
        point = p;
        time = t;
    }
}
