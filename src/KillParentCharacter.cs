/*
 * On Start, kills the nearest Character on this object or above it by zeroing its health and
 * defense, then applying damage.
 */
using UnityEngine;

public class KillParentCharacter : MonoBehaviour
{
    private void Start()
    {
        Character parentCharacter = GetComponentInParent<Character>();

        if(parentCharacter != null)
        {
            // Must be read before Health is zeroed below, or the damage would be 0.
            float damageAmount = parentCharacter.Health;
            parentCharacter.Health = 0;
            parentCharacter.Defense = 0;

            AttackProperties attackProperties = new AttackProperties(damageAmount);
            parentCharacter.ApplyDamage(attackProperties);
        }
    }
}
