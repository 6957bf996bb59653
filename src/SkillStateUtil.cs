/*
 * Turns a skill name into the character state that runs it. Names containing "Spawn" anywhere
 * become a SpawnState before the switch is reached. Other names get a specialised state, a
 * SkillState, or, for BasicAttack, a three-step combo, and anything unlisted gets a SkillState
 * with the flag set to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillStateUtil
{
    public static CharacterStates.CharacterState SkillNameToCharacterState(Character character, string skillName)
    {
        CharacterStates.CharacterState state = null;

        if(skillName.IndexOf("Spawn") != -1)
        {
            state = new CharacterStates.SpawnState(character, skillName, false);
            return state;
        }

        switch (skillName)
        {
            case "BasicAttack":
                // Reads the character's current skill definition, so the combo choice depends on
                // CurrentSkill rather than on skillName. A "2Start" entry in its data selects
                // Combo1, Combo2 and Combo3, run in queue order.
                UpgradeableDefinition upgradeDef = character.CurrentSkill.SkillDefinition as UpgradeableDefinition;

                if (upgradeDef.DefinitionData.ContainsKey("2Start"))
                {
                    state = new CharacterStates.ComboAttackState(character, new Queue<string>(new string[] { "Combo1", "Combo2", "Combo3" }), skillName);
                }
                else
                {
                    state = new CharacterStates.SkillState(character, skillName, true);
                }

                break;
            case "SeerBasicAttack":
                state = new CharacterStates.SeerRayState(character);
                break;
            case "BurrowIn":
                state = new CharacterStates.SandSnakeBurrowInState(character);
                break;
            case "BurrowOutAttack":
                state = new CharacterStates.SandSnakeBurrowOutState(character);
                break;
            case "SpinAttack":
            case "SpeedSlice":
            case "Vault":
            case "Charge":
                // These four skills use TwinSkillState only when the character's class is
                // TheTwins; other characters get a SkillState with the flag set to false.
                if(character.CharacterClass == CharacterManager.Characters.TheTwins)
                {
                    state = new CharacterStates.TwinSkillState(character, skillName);
                }
                else
                {
                    state = new CharacterStates.SkillState(character, skillName, false);
                }
                
                break;
            case "Flurry":
                state = new CharacterStates.FlurryState(character);
                break;
            case "Spawn":
                state = new CharacterStates.SpawnState(character, skillName, false);
                break;
            case "ElectricSlam":
            case "Uppercut":
                state = new CharacterStates.SkillState(character, skillName, false);
                break;
            case "Flee":
                state = new CharacterStates.StationaryFleeState(character);
                break;
            default:
                state = new CharacterStates.SkillState(character, skillName, true);
                break;
        }

        return state;
    }
}
