/*
 * Pairs a Unity Mesh with a Vector3 centroid in one value type.
 */
using UnityEngine;

namespace Exploder.Core
{
 
	public struct CutterMesh
	{
		public Mesh mesh;
		public Vector3 centroid;
    }
}
