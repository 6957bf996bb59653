using UnityEngine;

/// <summary>
/// Uses only the base orb collection behaviour.
/// </summary>
public class Gem : Orb
{

    protected override void onCollected(Character character)
    {
        base.onCollected(character);
    }
}
