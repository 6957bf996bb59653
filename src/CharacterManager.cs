#region

using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

/// <summary>
///     Has the hard coded CharacterType enum, and provides accessor methods around them. It also has methods for getting
///     arrays of heroes and villains.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake; stays null until a CharacterManager has woken, and a later instance replaces
    /// an earlier one.
    /// </summary>
    private static CharacterManager m_instance = null;

    /// <summary>
    /// Member names double as resource keys, definition keys, localization keys and serialized
    /// strings, so renaming one breaks lookups and saved data; appending at the end keeps existing
    /// underlying values.
    /// </summary>
    public enum Characters
    {
        CaptainSteamhammer,
        TheTwins,
        Seer,
        SandWitch,
        LordHibiculus,
        Zombi,
        SandSkeleton,
        MeleeGnome,
        Mayor,
        StreetThug,
        TestCivilian,
        AssassinGnome,
        MageGnome,
        GenericDestructible,
        PrimaryObjectiveDestructible,
        SandBeetle,
        SandGolem,
        SandWurm,
        ZombiImp,
        ZombiScythe,
        ZombiDemon,
        ZombiDragon,
        MechaGnome,
        StanLee,
        MaleCivilian,
        FemaleCivilian,
        ZombiImpGiant,
        SandSkeletonGiant,
        SandWurmGiant,
        MechaGnomeSmall,
        StatueDestructible,
        ExplodingDestructible,
        SmallGnomeDoomsdayDevice,
        SmallSandDoomsdayDevice,
        SmallZombiDoomsdayDevice,
        BomberGnome,
        SandLieutenant,
        SandCaster,
        SandMummy,
        LieutenantGnome,
        TankGnome,
        LobberGnome,
        LaserTrap,
        ZombiSquid,
        EnviroProjectile,
        ProximityMine,
        ZombiLieutenant,
        StanLeeGuest,
        StreetThugMolotov,
        StreetThugKnife,
        StreetThugBrute,
        StreetThugBruteChain,
        StreetThugLieutenant,
        ZombiFissure,
        SandCatStatue,
        ZombiWeakener,
        ZombiTransformation,
        LordHibiculusShip
    }

    /// <summary>
    /// GetCharacterType resolves overlaps by order (Hero, Villain, Civilian, Destructible, Hazard,
    /// then Minion), so a character missing from every list falls to Minion.
    /// </summary>
    public enum CharacterType
    {
        Hero,
        Villain,
        Minion,
        Civilian,
        Destructible,
        Hazard
    }

    #region Global access to characters (by type)

    /// <summary>
    ///     Helper method to call the appropriate (public) GetHeroes... or GetEnemies... method.
    /// </summary>
    /// <returns>Array of strings.</returns>
    /// <param name="characterType">Character type.</param>
    public static string[] GetCharactersForType(CharacterType characterType)
    {
        // Any value outside the six defined types returns null, so callers must handle a null
        // array.
        switch (characterType)
        {
            case CharacterType.Hero:
                return GetHeroes();
            case CharacterType.Villain:
                return GetVillains();
            case CharacterType.Minion:
                return GetMinions();
            case CharacterType.Civilian:
                return GetCivilians();
            case CharacterType.Destructible:
                return GetDestructibles();
            case CharacterType.Hazard:
                return GetHazards();
            default:
                return null;
        }
    }

    /// <summary>
    ///     Helper method for finding a Character from a string, i.e. from a packet containing a character.
    /// </summary>
    /// <returns>The character from string.</returns>
    /// <param name="value">String representation.</param>
    public static Characters GetCharacterFromString(string value)
    {
        // Enum.Parse is case-sensitive here and throws on an unknown or empty name, and on null.
        return (Characters)Enum.Parse(typeof (Characters), value);
    }

    /// <summary>
    ///     Fetches all character type names from the CharacterType enum, returning them as an array of strings.
    /// </summary>
    /// <returns>An array of strings of all the character type names</returns>
    public static string[] GetCharacterTypes()
    {
        return Enum.GetNames(typeof (CharacterType));
    }

    /// <summary>
    ///     Helper method for finding a CharacterType from a string, i.e. from a packet containing a character.
    /// </summary>
    /// <returns>The character type from string.</returns>
    /// <param name="value">String representation.</param>
    public static CharacterType GetCharacterTypeFromString(string value)
    {
        return (CharacterType)Enum.Parse(typeof (CharacterType), value);
    }

    /// <summary>
    ///     Returns an array of all Character enums where IsHero is true.
    /// </summary>
    /// <returns>The hero characters.</returns>
    public static Characters[] GetHeroCharacters()
    {
        List<Characters> characterList = new List<Characters>();
        // Enum.GetValues returns values in ascending order, so results follow the order the enum
        // declares.
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            if (IsHero(allCharacters[i]))
            {
                characterList.Add(allCharacters[i]);
            }
        }
        return characterList.ToArray();
    }

    /// <summary>
    ///     Returns an array of all Character enums where IsHero and IsRecruitable are true.
    /// </summary>
    /// <returns>The recruitable heroes.</returns>
    public static Characters[] GetRecruitableHeroes()
    {
        List<Characters> characterList = new List<Characters>();
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            if (IsHero(allCharacters[i]))
            {
                // Excludes StanLeeGuest, which is a hero but not recruitable.
                if (IsRecruitable(allCharacters[i]))
                {
                    characterList.Add(allCharacters[i]);
                }
            }
        }
        return characterList.ToArray();
    }

    /// <summary>
    ///     Returns a list of all recruitable heroes (IsHero and IsRecruitable) where IsRecruited = false in their
    ///     CharacterDefinition
    /// </summary>
    /// <returns>The unrecruited heroes.</returns>
    public static List<Characters> GetUnrecruitedHeroes()
    {
        List<Characters> characterList = new List<Characters>();
        Characters[] recruitableHeroes = GetRecruitableHeroes();
        for (int i = 0; i < recruitableHeroes.Length; i++)
        {
            // Throws if GameState or its definitions are not ready, or if a recruitable hero has
            // no definition entry.
            if (GetCharacterDefinition(recruitableHeroes[i]).IsRecruited == false)
            {
                characterList.Add(recruitableHeroes[i]);
            }
        }
        return characterList;
    }

    /// <summary>
    ///     Returns a list of all hero characters.
    /// </summary>
    /// <returns>The heroes.</returns>
    public static string[] GetHeroes()
    {
        List<string> characterList = new List<string>();
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            //only add it if it IsHero.
            if (IsHero(allCharacters[i]))
            {
                characterList.Add(allCharacters[i].ToString());
            }
        }
        return characterList.ToArray();
    }

    /// <summary>
    ///     Returns a list of villain characters.
    /// </summary>
    /// <returns>The villains.</returns>
    public static string[] GetVillains()
    {
        List<string> characterList = new List<string>();
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            //only add it if IsVillain.
            if (IsVillain(allCharacters[i]))
            {
                characterList.Add(allCharacters[i].ToString());
            }
        }
        return characterList.ToArray();
    }

    /// <summary>
    ///     Returns a list of all the Minion CharacterTypes.
    /// </summary>
    /// <returns>The minions.</returns>
    public static string[] GetMinions()
    {
        List<string> characterList = new List<string>();
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            //only add it if IsMinion.
            if (IsMinion(allCharacters[i]))
            {
                characterList.Add(allCharacters[i].ToString());
            }
        }
        return characterList.ToArray();
    }

    /// <summary>
    ///     Returns a list of all the Civilian CharacterTypes.
    /// </summary>
    /// <returns>The civilians.</returns>
    public static string[] GetCivilians()
    {
        List<string> characterList = new List<string>();
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            //only add it if IsCivilian.
            if (IsCivilian(allCharacters[i]))
            {
                characterList.Add(allCharacters[i].ToString());
            }
        }
        return characterList.ToArray();
    }

    /// <summary>
    ///     Returns a list of all the Hazard CharacterTypes.
    /// </summary>
    /// <returns>The hazards.</returns>
    public static string[] GetHazards()
    {
        List<string> characterList = new List<string>();
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            //only add it if IsHazard.
            if (IsHazard(allCharacters[i]))
            {
                characterList.Add(allCharacters[i].ToString());
            }
        }
        return characterList.ToArray();
    }

    /// <summary>
    ///     Returns a list of all the Destructible CharacterTypes.
    /// </summary>
    /// <returns>The destructibles.</returns>
    public static string[] GetDestructibles()
    {
        List<string> characterList = new List<string>();
        Characters[] allCharacters = (Characters[])Enum.GetValues(typeof (Characters));
        for (int i = 0; i < allCharacters.Length; i++)
        {
            //only add it if IsDestructible.
            if (IsDestructible(allCharacters[i]))
            {
                characterList.Add(allCharacters[i].ToString());
            }
        }
        return characterList.ToArray();
    }

    #endregion

    #region Boolean tests for the Character class and its type.

    /// <summary>
    ///     Returns whether or not the character is a hero
    /// </summary>
    /// <returns><c>true</c> if is hero the specified character; otherwise, <c>false</c>.</returns>
    /// <param name="character">Character.</param>
    public static bool IsHero(Characters character)
    {
        switch (character)
        {
            case Characters.CaptainSteamhammer:
            case Characters.TheTwins:
            case Characters.Seer:
            // StanLeeGuest counts as a hero while StanLee is a civilian; GetHeroes and
            // GetHeroCharacters both include it.
            case Characters.StanLeeGuest:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///     Returns whether or not the hero character is recruitable
    /// </summary>
    /// <returns><c>true</c> if the character is a recruitable hero; otherwise, <c>false</c>.</returns>
    /// <param name="character">Character.</param>
    public static bool IsRecruitable(Characters character)
    {
        switch (character)
        {
            case Characters.CaptainSteamhammer:
            case Characters.TheTwins:
            case Characters.Seer:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///     Returns whether or not the given character is a villain
    /// </summary>
    /// <returns><c>true</c> if is villain the specified character; otherwise, <c>false</c>.</returns>
    /// <param name="character">This is the Character to check.</param>
    public static bool IsVillain(Characters character)
    {
        switch (character)
        {
            case Characters.SandWitch:
            case Characters.LordHibiculus:
            case Characters.Zombi:
            // Both boss forms count as villains, but GetMinionsOfVillain only maps the base forms,
            // so these two return an empty minion list.
            case Characters.ZombiTransformation:
            case Characters.LordHibiculusShip:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///     Returns whether or not the given character is a minion
    /// </summary>
    /// <returns><c>true</c> if is minion the specified character; otherwise, <c>false</c>.</returns>
    /// <param name="character">Character.</param>
    public static bool IsMinion(Characters character)
    {
        switch (character)
        {
            case Characters.SandSkeleton:
            case Characters.MeleeGnome:
            case Characters.StreetThug:
            case Characters.AssassinGnome:
            case Characters.MageGnome:
            case Characters.SandBeetle:
            case Characters.SandGolem:
            case Characters.SandWurm:
            case Characters.ZombiImp:
            case Characters.ZombiScythe:
            case Characters.ZombiDemon:
            case Characters.ZombiDragon:
            case Characters.MechaGnome:
            case Characters.ZombiImpGiant:
            case Characters.SandSkeletonGiant:
            case Characters.SandWurmGiant:
            case Characters.MechaGnomeSmall:
            case Characters.BomberGnome:
            case Characters.SandLieutenant:
            case Characters.SandCaster:
            case Characters.SandMummy:
            case Characters.LieutenantGnome:
            case Characters.TankGnome:
            case Characters.LobberGnome:
            case Characters.ZombiSquid:
            case Characters.ZombiLieutenant:
            case Characters.StreetThugMolotov:
            case Characters.StreetThugKnife:
            case Characters.StreetThugBrute:
            case Characters.StreetThugBruteChain:
            case Characters.StreetThugLieutenant:
            // LaserTrap is in no category list, so GetCharacterType reports it as a Minion even
            // though it is not listed here.
            case Characters.ZombiWeakener:

                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///     Returns whether or not the given character is a Rare minion (big guys)
    /// </summary>
    /// <returns><c>true</c> if is minion the specified character; otherwise, <c>false</c>.</returns>
    /// <param name="character">Character.</param>
    public static bool IsRareMinion(Characters character)
    {
        // Every entry here is also a minion; the daily challenge uses this to cut the defeat goal
        // from 50 to 5.
        switch (character)
        {
            case Characters.SandGolem:
            case Characters.ZombiDemon:
            case Characters.ZombiDragon:
            case Characters.MechaGnome:
            case Characters.ZombiImpGiant:
            case Characters.SandSkeletonGiant:
            case Characters.MechaGnomeSmall:
            case Characters.StreetThugBrute:
            case Characters.StreetThugBruteChain:
            case Characters.StreetThugLieutenant:

                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///     Returns whether or not the given character is a civilian
    /// </summary>
    /// <returns><c>true</c> if is a civilian the specified character; otherwise, <c>false</c>.</returns>
    /// <param name="character">Character.</param>
    public static bool IsCivilian(Characters character)
    {
        switch (character)
        {
            case Characters.Mayor:
            case Characters.TestCivilian:
            case Characters.StanLee:
            case Characters.MaleCivilian:
            case Characters.FemaleCivilian:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// GenericDestructible counts here but CanExpelItems still lets it expel items, as it is absent
    /// from that exclusion list.
    /// </summary>
    public static bool IsDestructible(Characters character)
    {
        switch (character)
        {
            case Characters.StatueDestructible:
            case Characters.ExplodingDestructible:
            case Characters.SmallGnomeDoomsdayDevice:
            case Characters.SmallSandDoomsdayDevice:
            case Characters.SmallZombiDoomsdayDevice:
            case Characters.GenericDestructible:
            case Characters.PrimaryObjectiveDestructible:
                return true;
            default:
                return false;
        }
    }

    public static bool IsHazard(Characters character)
    {
        switch (character)
        {
            case Characters.EnviroProjectile:
            case Characters.ProximityMine:
            case Characters.ZombiFissure:
            case Characters.SandCatStatue:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Only ExplodingDestructible qualifies.
    /// </summary>
    public static bool IsExplodable(Characters character)
    {
        switch (character)
        {
            case Characters.ExplodingDestructible:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// LaserTrap is environmental but in no category, while EnviroProjectile is also a hazard.
    /// </summary>
    public static bool IsEnvironmental(Characters character)
    {
        switch (character)
        {
            case Characters.LaserTrap:
            case Characters.EnviroProjectile:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///     Can the character expel items on death
    /// </summary>
    /// <returns><c>true</c> if is expels the specified character; otherwise, <c>false</c>.</returns>
    /// <param name="character">Character.</param>
    public static bool CanExpelItems(Characters character)
    {
        // Heroes, civilians and environmental objects never expel items; villains, minions and
        // hazards other than EnviroProjectile do.
        if (IsHero(character))
        {
            return false;
        }
        if (IsCivilian(character))
        {
            return false;
        }
        if (IsEnvironmental(character))
        {
            return false;
        }
        switch (character)
        {
            case Characters.StatueDestructible:
            case Characters.ExplodingDestructible:
            case Characters.SmallGnomeDoomsdayDevice:
            case Characters.SmallSandDoomsdayDevice:
            case Characters.SmallZombiDoomsdayDevice:
            case Characters.PrimaryObjectiveDestructible:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    ///     Returns the type of the given character
    /// </summary>
    /// <returns>The character type.</returns>
    /// <param name="characterClass">Character.</param>
    public static CharacterType GetCharacterType(Characters characterClass)
    {
        if (IsHero(characterClass))
        {
            return CharacterType.Hero;
        }
        if (IsVillain(characterClass))
        {
            return CharacterType.Villain;
        }
        if (IsCivilian(characterClass))
        {
            return CharacterType.Civilian;
        }
        if (IsDestructible(characterClass))
        {
            return CharacterType.Destructible;
        }
        if (IsHazard(characterClass))
        {
            return CharacterType.Hazard;
        }
        // Fallback: anything not matched above, including LaserTrap and EnviroProjectile-free
        // unlisted values, is reported as Minion.
        return CharacterType.Minion;
    }

    /// <summary>
    ///     Returns the archvillain of a character
    /// </summary>
    /// <returns>The archvillain of character</returns>
    /// <param name="character">Character.</param>
    public static Characters GetArchVillainOfCharacter(Characters character)
    {
        // Every non-hero maps to LordHibiculus, as does StanLeeGuest.
        switch (character)
        {
            case Characters.CaptainSteamhammer:
                return Characters.SandWitch;
            case Characters.Seer:
                return Characters.Zombi;
            case Characters.TheTwins:
                return Characters.LordHibiculus;
            default:
                return Characters.LordHibiculus;
        }
    }

    /// <summary>
    ///     Returns the possible minions of a villain
    /// </summary>
    /// <returns>The minions of the villain</returns>
    /// <param name="character">Character.</param>
    public static List<Characters> GetMinionsOfVillain(Characters character)
    {
        List<Characters> retVal = new List<Characters>();
        // Villains not listed, and all non-villains, yield an empty list; callers indexing into it
        // must check Count.
        switch (character)
        {
            case Characters.SandWitch:
                retVal.Add(Characters.SandSkeleton);
                retVal.Add(Characters.SandSkeletonGiant);
                retVal.Add(Characters.SandBeetle);
                retVal.Add(Characters.SandGolem);
                retVal.Add(Characters.SandWurm);
                retVal.Add(Characters.SandWurmGiant);
                retVal.Add(Characters.SandLieutenant);
                retVal.Add(Characters.SandCaster);
                retVal.Add(Characters.SandMummy);
                break;
            case Characters.LordHibiculus:
                retVal.Add(Characters.MeleeGnome);
                retVal.Add(Characters.AssassinGnome);
                retVal.Add(Characters.MageGnome);
                retVal.Add(Characters.MechaGnome);
                retVal.Add(Characters.MechaGnomeSmall);
                retVal.Add(Characters.BomberGnome);
                retVal.Add(Characters.LieutenantGnome);
                retVal.Add(Characters.TankGnome);
                retVal.Add(Characters.LobberGnome);
                break;
            case Characters.Zombi:
                retVal.Add(Characters.ZombiImp);
                retVal.Add(Characters.ZombiImpGiant);
                retVal.Add(Characters.ZombiScythe);
                retVal.Add(Characters.ZombiDemon);
                retVal.Add(Characters.ZombiDragon);
                retVal.Add(Characters.ZombiSquid);
                retVal.Add(Characters.ZombiLieutenant);
                retVal.Add(Characters.ZombiWeakener);
                break;
        }
        return retVal;
    }

    /// <summary>
    /// Returns whether or not this is a minion of the given villain
    /// </summary>
    /// <returns><c>true</c> if is minion of villain the specified minion villain; otherwise, <c>false</c>.</returns>
    /// <param name="minion">Minion.</param>
    /// <param name="villain">Villain.</param>
    public static bool IsMinionOfVillain(Characters villain, Characters minion)
    {
        // Builds a new list per call, so this allocates each time.
        return !(GetMinionsOfVillain(villain).IndexOf(minion) == -1);
    }

    #endregion

    #region Prefab/Graphics access

    /// <summary>
    ///     Returns a gameobject of the given character's menu avatar.
    /// </summary>
    /// <returns>The character prefab.</returns>
    /// <param name="character">Character.</param>
    public static GameObject GetCharacterMenuPrefab(Characters character)
    {
        // Menu prefabs sit under "Menu/" with the same relative path as the battle prefab, e.g.
        // "Menu/Characters/Heroes/Seer".
        string path = "Menu/" + GetCharacterPrefabString(character);
        return ResourceFactory.LoadResource<GameObject>(path);
    }

    /// <summary>
    ///     Returns a gameobject of the given character's battle avatar.
    /// </summary>
    /// <returns>The character prefab.</returns>
    /// <param name="character">Character.</param>
    public static GameObject GetCharacterPrefab(Characters character)
    {
        string path = GetCharacterPrefabString(character);
        return ResourceFactory.LoadResource<GameObject>(path);
    }

    /// <summary>
    ///     Returns the path of the character's battle avatar
    /// </summary>
    /// <returns>The resource path of the character prefab.</returns>
    /// <param name="character">Character.</param>
    public static string GetCharacterPrefabString(Characters character)
    {
        // Characters with no case, such as destructibles, hazards, Mayor and LaserTrap, return an
        // empty path.
        string path = string.Empty;
        switch (character)
        {
            case Characters.CaptainSteamhammer:
                path = "Characters/Heroes/CaptainSteamhammer";
                break;
            case Characters.TheTwins:
                path = "Characters/Heroes/TheTwins";
                break;
            case Characters.Seer:
                path = "Characters/Heroes/Seer";
                break;
            case Characters.SandWitch:
                path = "Characters/SandWitch/SandWitch";
                break;
            case Characters.LordHibiculus:
                path = "Characters/LordHibiculus/LordHibiculus";
                break;
            case Characters.LordHibiculusShip:
                path = "Characters/LordHibiculus/LordHibiculusShip";
                break;
            case Characters.Zombi:
                path = "Characters/Zombi/Zombi";
                break;
            case Characters.ZombiTransformation:
                path = "Characters/Zombi/ZombiTransformation";
                break;
            case Characters.MeleeGnome:
                path = "Characters/LordHibiculus/MeleeGnome";
                break;
            case Characters.MageGnome:
                path = "Characters/LordHibiculus/MageGnome";
                break;
            case Characters.AssassinGnome:
                path = "Characters/LordHibiculus/AssassinGnome";
                break;
            case Characters.BomberGnome:
                path = "Characters/LordHibiculus/BomberGnome";
                break;
            case Characters.LieutenantGnome:
                path = "Characters/LordHibiculus/LieutenantGnome";
                break;
            case Characters.TankGnome:
                path = "Characters/LordHibiculus/TankGnome";
                break;
            case Characters.LobberGnome:
                path = "Characters/LordHibiculus/LobberGnome";
                break;
            case Characters.SandSkeleton:
                path = "Characters/SandWitch/SandSkeleton";
                break;
            case Characters.SandSkeletonGiant:
                path = "Characters/SandWitch/SandSkeletonGiant";
                break;
            case Characters.SandBeetle:
                path = "Characters/SandWitch/SandBeetle";
                break;
            case Characters.SandWurm:
                // SandWurm prefabs are stored under the SandSnake name, so the path does not
                // follow the enum name.
                path = "Characters/SandWitch/SandSnake";
                break;
            case Characters.SandWurmGiant:
                path = "Characters/SandWitch/SandSnakeGiant";
                break;
            case Characters.SandGolem:
                path = "Characters/SandWitch/SandGolem";
                break;
            case Characters.SandLieutenant:
                path = "Characters/SandWitch/SandLieutenant";
                break;
            case Characters.SandCaster:
                path = "Characters/SandWitch/SandCaster";
                break;
            case Characters.SandMummy:
                path = "Characters/SandWitch/SandMummy";
                break;
            case Characters.StreetThug:
                path = "Characters/Thugs/StreetThug";
                break;
            case Characters.StreetThugMolotov:
                path = "Characters/Thugs/StreetThugMolotov";
                break;
            case Characters.StreetThugKnife:
                path = "Characters/Thugs/StreetThugKnife";
                break;
            case Characters.StreetThugBrute:
                path = "Characters/Thugs/StreetThugBrute";
                break;
            case Characters.StreetThugBruteChain:
                path = "Characters/Thugs/StreetThugBruteChain";
                break;
            case Characters.StreetThugLieutenant:
                path = "Characters/Thugs/StreetThugLieutenant";
                break;
            case Characters.TestCivilian:
                path = "Characters/Civilians/TestCivilian";
                break;
            case Characters.ZombiImp:
                path = "Characters/Zombi/ZombiImp";
                break;
            case Characters.ZombiImpGiant:
                path = "Characters/Zombi/ZombiImpGiant";
                break;
            case Characters.ZombiScythe:
                path = "Characters/Zombi/ZombiScythe";
                break;
            case Characters.ZombiDemon:
                path = "Characters/Zombi/ZombiDemon";
                break;
            case Characters.ZombiDragon:
                path = "Characters/Zombi/ZombiDragon";
                break;
            case Characters.ZombiSquid:
                path = "Characters/Zombi/ZombiSquid";
                break;
            case Characters.ZombiLieutenant:
                path = "Characters/Zombi/ZombiLieutenant";
                break;
            case Characters.ZombiWeakener:
                path = "Characters/Zombi/ZombiWeakener";
                break;
            case Characters.MechaGnome:
                path = "Characters/LordHibiculus/MechaGnome";
                break;
            case Characters.MechaGnomeSmall:
                path = "Characters/LordHibiculus/MechaGnomeSmall";
                break;
            case Characters.StanLee:
                path = "Characters/Civilians/StanLee";
                break;
            case Characters.MaleCivilian:
                path = "Characters/Civilians/MaleCivilian";
                break;
            case Characters.FemaleCivilian:
                path = "Characters/Civilians/FemaleCivilian";
                break;
            case Characters.StanLeeGuest:
                path = "Characters/Civilians/StanLeeGuest";
                break;
        }
        return path;
    }

    #endregion

    #region Characters, Character Types, CharacterDefinition key and Characters operations

    /// <summary>
    ///     Returns a string based off the character definition key, that can be used for definition lookup
    /// </summary>
    /// <returns>The character definition key.</returns>
    /// <param name="character">Character.</param>
    public static string GetCharacterDefinitionKey(Characters character)
    {
        return character.ToString();
    }

    /// <summary>
    ///     Returns the name of the character
    /// </summary>
    /// <returns>The character name.</returns>
    /// <param name="character">Character.</param>
    public static string GetCharacterName(Characters character)
    {
        // Localization keys are the enum name in upper case, e.g. Seer becomes "SEER"; trade and
        // origin add "_TRADE" and "_ORIGIN".
        return Localization.Get(character.ToString().ToUpper());
    }

    public static string GetCharacterBattleStyle(Characters character)
    {
        // Characters other than the three recruitable heroes pass an empty key to
        // Localization.Get.
        string retVal = string.Empty;
        switch (character)
        {
            case Characters.CaptainSteamhammer:
            case Characters.TheTwins:
                retVal = "BATTLE_STYLE_MELEE";
                break;
            case Characters.Seer:
                retVal = "BATTLE_STYLE_RANGED";
                break;
        }
        return Localization.Get(retVal);
    }

    /// <summary>
    ///     Returns the trade of the character
    /// </summary>
    /// <returns>The character trade.</returns>
    /// <param name="character">Character.</param>
    public static string GetCharacterTrade(Characters character)
    {
        return Localization.Get(character.ToString().ToUpper() + "_TRADE");
    }

    /// <summary>
    ///     Returns the origin of the character
    /// </summary>
    /// <returns>The character origin.</returns>
    /// <param name="character">Character.</param>
    public static string GetCharacterOrigin(Characters character)
    {
        return Localization.Get(character.ToString().ToUpper() + "_ORIGIN");
    }

    /// <summary>
    ///     Returns the character's definition from gamestate, called from here.
    /// </summary>
    /// <returns>The character definition.</returns>
    /// <param name="character">Character.</param>
    public static CharacterDefinition GetCharacterDefinition(Characters character)
    {
        if (GameState.Instance == null)
        {
            // Both checks turn a missing GameState into a clear message instead of a null
            // reference; an absent key still throws from the dictionary indexer.
            throw (new Exception("Trying to access GameState.CharacterDefinitions before the GameState has been instantiated."));
        }
        if (GameState.CharacterDefinitions == null)
        {
            throw (new Exception("Trying to access GameState.CharacterDefinitions before they've been Initialized"));
        }
        return GameState.CharacterDefinitions[GetCharacterDefinitionKey(character)];
    }

    #endregion

    #region Helpers for onscreen menus that use 3d characters.

    /// <summary>
    ///     Creates the menu character.
    /// </summary>
    /// <returns>The menu character.</returns>
    /// <param name="character">Character.</param>
    /// <param name="container">Container.</param>
    public static GameObject CreateMenuCharacter(Characters character, Transform container)
    {
        GameObject prefab = GetCharacterMenuPrefab(character);
        // Throws if the menu prefab path does not resolve, since Instantiate is given whatever
        // LoadResource returns.
        GameObject characterGO = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        characterGO.transform.parent = container;

        characterGO.transform.localPosition = Vector3.zero;
        characterGO.transform.localScale = Vector3.one;
        // Rotated 180 degrees about Y so the model faces the camera inside the container.
        characterGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));

        return characterGO;
    }

    #endregion

    #region Singleton methodology

    public static CharacterManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    #endregion

    #region Character color data

    /// <summary>
    /// Indexed by position: 0 CaptainSteamhammer, 1 TheTwins, 2 Seer, 3 StanLee; the list needs at
    /// least four entries or lookups throw.
    /// </summary>
    [SerializeField]
    private List<Color> m_heroColors;

    /// <summary>
    ///     Returns the configured color for a given character
    /// </summary>
    /// <returns>The color for character.</returns>
    /// <param name="character">Character.</param>
    public Color GetColorForCharacter(Characters character)
    {
        switch (character)
        {
            case Characters.CaptainSteamhammer:
                return m_heroColors[0];
            case Characters.TheTwins:
                return m_heroColors[1];
            case Characters.Seer:
                return m_heroColors[2];
            case Characters.StanLee:
                return m_heroColors[3];
            default:
                // Any other character reuses CaptainSteamhammer's colour.
                return m_heroColors[0];
        }
    }

    #endregion
}
