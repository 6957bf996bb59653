/*
 * Tags a head accessory object with its kind from a fixed enum: glasses, hat, beanie or hood.
 */
using UnityEngine;

/// <summary>
/// Thug head accessory.
/// </summary>
public class ThugHeadAccessory : MonoBehaviour {

    public enum HeadAccessoryType
    {
        Glasses,
        Hat,
        Beanie,
        Hood,
    };

    public HeadAccessoryType headAccessoryType;

}
