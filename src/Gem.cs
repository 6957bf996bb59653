using UnityEngine;

/// <summary>
/// Orb that gives the collecting character one gem.
/// </summary>
public class Gem : Orb
{

    protected override void onCollected(Character character)
    {
        base.onCollected(character);
        character.OnGemOrbCollected(1);
    }
}
