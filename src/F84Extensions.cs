using System.Collections;
using UnityEngine;

public static class F84Extensions
{
    public static void SetLayerRecursively(this GameObject obj, int layer)
    {
        obj.layer = layer;
        
        foreach(Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    public static void DestroyChildren(this GameObject obj)
    {
        foreach(Transform child in obj.transform)
        {
            // Destroy is deferred to end of frame, so iterating the transform while calling it
            // does not skip children.
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Returns a Bool value from a Hashtable
    /// </summary>
    public static bool GetBool(this Hashtable hashtable, string key, bool defaultValue = false)
    {
        if( hashtable.Contains( key ) )
        {
            return (bool) hashtable[key];
        }
        return defaultValue;
    }

    /// <summary>
    /// Returns an int value from a Hashtable
    /// </summary>
    public static int GetInt(this Hashtable hashtable, string key, int defaultValue = 0)
    {
        if( hashtable.Contains( key ) )
        {
            // Numbers are unboxed as double first, so the table must hold doubles, as a JSON
            // parser produces; a boxed int throws InvalidCastException. The fraction is truncated,
            // so 3.9 becomes 3.
            return (int) (double) hashtable[key];
        }
        return defaultValue;
    }

    /// <summary>
    /// Returns an float value from a Hashtable
    /// </summary>
    public static float GetFloat(this Hashtable hashtable, string key, float defaultValue = 0)
    {
        if( hashtable.Contains( key ) )
        {
            // Same double-only rule as GetInt.
            return (float) (double) hashtable[key];
        }
        return defaultValue;
    }

    /// <summary>
    /// Returns a string Value from a Hashtable
    /// </summary>
    public static string GetString(this Hashtable hashtable, string key, string defaultValue = "")
    {
        if( hashtable.Contains( key ) )
        {
            // A non-string value under the key throws instead of returning the default.
            return (string) hashtable[key];
        }
        return defaultValue;
    }

    /// <summary>
    /// Returns an ArrayList Value from a Hashtable
    /// </summary>
    public static ArrayList GetArrayList(this Hashtable hashtable, string key)
    {
        if( hashtable.Contains( key ) )
        {
            return (ArrayList) hashtable[key];
        }
        // A missing key returns a new empty list, so writing into it does not change the table.
        return new ArrayList();
    }

    /// <summary>
    /// Returns an Hashtable Value from a Hashtable
    /// </summary>
    public static Hashtable GetHashtable(this Hashtable hashtable, string key)
    {
        if( hashtable.Contains( key ) )
        {
            return (Hashtable) hashtable[key];
        }
        return new Hashtable();
    }

    /// <summary>
    /// Convert from World to Normalized Viewport
    /// </summary>
    public static Vector3 WorldToNormalizedViewportPoint(this Camera camera, Vector3 point)
    {
        point = camera.WorldToViewportPoint (point);
        if (camera.isOrthoGraphic) 
        {
            // Maps orthographic depth linearly to -1..1; with near 0.3 and far 1000, depth 0.3
            // gives -1 and 1000 gives 1.
            point.z = 2.0f * (point.z - camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane) - 1;
        }
        else
        {
            // Perspective depth uses the projection's 1/z form; a viewport z of 0 divides by zero.
            point.z = (camera.farClipPlane + camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane) + 1 / point.z * (-2 * camera.farClipPlane * camera.nearClipPlane / (camera.farClipPlane - camera.nearClipPlane));
        }
        return point;
    }

    /// <summary>
    /// Convert from Normalized Viewport to World
    /// </summary>
    public static Vector3 NormalizedViewportToWorldPoint(this Camera camera, Vector3 point)
    {
        if (camera.isOrthoGraphic) 
        {
            // Inverse of the orthographic mapping above: -1 gives the near plane, 1 the far plane.
            point.z = (point.z + 1) * (camera.farClipPlane - camera.nearClipPlane) * 0.5f + camera.nearClipPlane;
        }
        else
        {
            // Inverse of the perspective mapping; the result is then passed to
            // ViewportToWorldPoint as a distance from the camera.
            point.z = -2 * camera.farClipPlane * camera.nearClipPlane / (camera.farClipPlane - camera.nearClipPlane) / (point.z - (camera.farClipPlane + camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane));
        }
        return camera.ViewportToWorldPoint(point);
    }

    /// <summary>
    /// Returns TRUE if the sqrMagnitude of two vectors are similar within the given precision
    /// </summary>
    public static bool AlmostEquals(this Vector3 target, Vector3 second, float sqrMagnitudePrecision)
    {
        // The precision compares squared lengths, so to allow a distance of 0.1, pass 0.01.
        return (target - second).sqrMagnitude < sqrMagnitudePrecision;
    }

    /// <summary>
    /// Returns TRUE if the sqrMagnitude of two vectors are similar within the given precision
    /// </summary>
    public static bool AlmostEquals(this Vector2 target, Vector2 second, float sqrMagnitudePrecision)
    {
        return (target - second).sqrMagnitude < sqrMagnitudePrecision;
    }

    /// <summary>
    /// Returns TRUE if the angle between two Quaternions are similar
    /// </summary>
    public static bool AlmostEquals(this Quaternion target, Quaternion second, float maxAngle)
    {
        return Quaternion.Angle(target, second) < maxAngle;
    }

    /// <summary>
    /// Returns TRUE if the two floats differ by less than the given amount
    /// </summary>
    public static bool AlmostEquals(this float target, float second, float floatDiff)
    {
        return Mathf.Abs(target - second) < floatDiff;
    }
}
