// Stand-in for ProBuilder's pb_Object: plain, the mesh is already built, so Verify has nothing to rebuild.
using UnityEngine;

public class pb_Object : MonoBehaviour
{
    public bool Verify() { return true; }
}
