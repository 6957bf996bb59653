/*
 * Maps stat ids, skill names and characters to the sprite names of their UI icons. Every lookup is
 * a fixed switch, and the string overload for stats routes through the enum version.
 */
using UnityEngine;

public class IconHelper : MonoBehaviour
{
    public static string GetSpriteNameForStatId(string statIdName)
    {
        // Enum.Parse is case-sensitive here and throws for a name that is not a StatId member, so
        // only exact names such as "Attack" reach the switch.
        CharacterDefinition.StatId statId = (CharacterDefinition.StatId)System.Enum.Parse(typeof(CharacterDefinition.StatId), statIdName);

        return GetSpriteNameForStatId(statId);
    }

    public static string GetSpriteNameForStatId(CharacterDefinition.StatId statId)
    {
        switch (statId)
        {
        case CharacterDefinition.StatId.Attack:
            return "HC-UI-stats-item-icon-strength-arm";

        case CharacterDefinition.StatId.CriticalHitChance:
            return "HC-UI-stats-item-icon-critical-chance";

        case CharacterDefinition.StatId.Defense:
            return "HC-UI-stats-item-icon-shield";

        case CharacterDefinition.StatId.Health:
            return "HC-UI-stats-item-icon-health-heart";

        case CharacterDefinition.StatId.Speed:
            return "HC-UI-stats-item-icon-critical-chance";

        // Stat ids without a case above get an empty sprite name.
        default:
            return string.Empty;
        }
    }

    public static string GetSpriteNameForSkillId(string skillId)
    {
        // Several skills share one icon, and names are matched exactly, so a lowercase "whirlwind"
        // falls through to the default.
        switch (skillId)
        {
            case ("Whirlwind"):
            case ("ChaosVortex"):
            case ("SpinAttack"):
                return "HC-UI-skills-item-icon-whirlwind";
            case ("Shockwave"):
            case ("ChaosWave"):
            case ("ElectricSlam"):
                return "HC-UI-skills-item-icon-shockwave";
            
            case ("SteamVent"):
            case ("Bash"):
            case ("ChaosStrikes"):
            case ("Flurry"):
                return "HC-UI-skills-item-icon-special";
            
            case ("HammerSlam"):
            case ("EnergyOrb"):
            case ("JumpAttack"):
                return "HC-UI-skills-item-icon-power";

            case ("Enrage"):
            case ("Uppercut"):
            case ("ThirdEye"):
                return "HC-UI-skills-item-icon-rage";

            case ("Overload"):
            case ("DeflectionShield"):
            case ("Backfoot"):
            case ("Vault"):
                return "HC-UI-skills-item-icon-shield";

            default:
                // Unknown skill names fall back to the whirlwind icon rather than an empty string,
                // so callers always get a sprite name.
                return "HC-UI-skills-item-icon-whirlwind";
        }
    }

    public static string GetSmallSpriteNameForSkillId(string skillId)
    {
        // This relies on every full-size icon having a "-small" variant, e.g. "Bash" gives
        // "HC-UI-skills-item-icon-special-small".
        return GetSpriteNameForSkillId(skillId) + "-small";
    }

    public static string GetIconForCharacter(CharacterManager.Characters character)
    {
        switch(character)
        {
            case CharacterManager.Characters.CaptainSteamhammer:
                return "HC-UI-HUD-health-icon-steamhammer";

            case CharacterManager.Characters.Seer:
                return "HC-UI-HUD-health-icon-seer";

            case CharacterManager.Characters.TheTwins:
                return "HC-UI-HUD-health-icon-twins";
            
            // Characters other than the three listed get an empty string.
            default:
                return string.Empty;
        }
    }
}
