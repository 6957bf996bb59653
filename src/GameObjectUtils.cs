/*
 * Searches a transform's descendants depth-first for the first one whose name matches exactly.
 * Each child is compared before its own children and before its later siblings. The root itself is
 * never compared, and the search returns null when nothing matches.
 */
using UnityEngine;

public class GameObjectUtils
{
    public static Transform FindChildRecursive(Transform rootTransform, string name)
    {
        for(int i = 0, childrenCount = rootTransform.childCount; i < childrenCount; ++i)
        {
            Transform childTransform = rootTransform.GetChild(i);

            if(childTransform.name == name)
            {
                return childTransform;
            }

            Transform resultTransform = FindChildRecursive(childTransform, name);

            if(resultTransform != null)
            {
                return resultTransform;
            }
        }

        return null;
    }
}
