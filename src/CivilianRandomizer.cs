/*
 * Gives a civilian character a random or chosen look by swapping material slots on one skinned
 * mesh and switching hair and facial-hair objects on or off. Body is rolled first because it picks
 * the body type whose hair materials the hair-color roll draws from. Hair color must come before
 * hair and facial hair, which reuse that material. Start does a fully random roll, while
 * CreateSpecificCivilian spawns a character prefab and applies explicit indexes through the same
 * roll methods; in both paths the component is destroyed once it has dressed the character.
 */
using UnityEngine;
using System;

public class CivilianRandomizer : MonoBehaviour
{

    [Serializable]
    public struct BodyType
    {
        public Material m_bodyMaterial;
        public Material[] m_hairMaterials;
    }

    [SerializeField]
    private SkinnedMeshRenderer m_meshRenderer;

    /// <summary>
    /// Slot positions in the renderer's materials array; each listed slot receives the rolled body
    /// material.
    /// </summary>
    [SerializeField]
    private int[] m_bodyMaterialIndexes;

    [SerializeField]
    private int m_shirtMaterialIndex;

    [SerializeField]
    private int m_pantsMaterialIndex;

    [SerializeField]
    private int m_shoeMaterialIndex;

    [SerializeField]
    private int[] m_hairMaterialIndexes;

	[SerializeField]
	private bool m_canBeBald;

    [SerializeField]
    private GameObject[] m_hair;

    [SerializeField]
    private GameObject[] m_facialHair;

    [SerializeField]
    private BodyType[] m_bodyTypes;

    private BodyType m_bodyType;

    [SerializeField]
    private Material[] m_shirtMaterials;

    [SerializeField]
    private Material[] m_pantsMaterials;

    [SerializeField]
    private Material[] m_shoesMaterials;

    private Material m_hairMaterial;

    // Use this for initialization
    private void Start()
    {
        RollBody();
        RollHairColor();
        RollHair();
        RollFacialHair();
        RollShirt();
        RollPants();
        RollShoes();

        Destroy(this);
    }

    /// <summary>
    /// Instantiates the prefab for the class and initializes it from its definition. It then finds
    /// the randomizer among the new object's children and applies each index in the same order as
    /// Start. Indexes must be valid for the prefab's arrays, and a negative index falls back to a
    /// random pick for that part.
    /// </summary>
    public static Character CreateSpecificCivilian(CharacterManager.Characters characterClass, int skinColorIndex, int hairColorIndex, int hairIndex, int facialHairIndex, int shirtIndex, int pantsIndex, int shoeIndex, Vector3 position, Quaternion rotation, bool shouldCalculateStatsByLevel = false)
    {
        GameObject charPrefab = CharacterManager.GetCharacterPrefab(characterClass);
        GameObject civObject = (GameObject)Instantiate(charPrefab, position, rotation);
        Character civCharacter = civObject.GetComponent<Character>();
        civCharacter.Initialize(GameState.CharacterDefinitions[CharacterManager.GetCharacterDefinitionKey(characterClass)], shouldCalculateStatsByLevel, false);

        CivilianRandomizer civRandomizer = civObject.GetComponentInChildren<CivilianRandomizer>();

        civRandomizer.RollBody(skinColorIndex);
        civRandomizer.RollHairColor(hairColorIndex);
        civRandomizer.RollHair(hairIndex);
        civRandomizer.RollFacialHair(facialHairIndex);
        civRandomizer.RollShirt(shirtIndex);
        civRandomizer.RollPants(pantsIndex);
        civRandomizer.RollShoes(shoeIndex);
        Destroy(civRandomizer);

        return civCharacter;
    }

    private void RollHair(int index = -1)
    {
        int hairCount = m_hair.Length;
        // The upper bound of the int Random.Range is exclusive. With 4 entries and m_canBeBald the
        // roll is 0–3, otherwise 0–2, so the last entry is never picked at random. An explicit
        // index overrides the roll, but the roll still happens.
        int curHairSelection = UnityEngine.Random.Range(0, m_canBeBald ? hairCount : hairCount - 1);
        if(index >= 0)
		{
			curHairSelection = index;
		}
        // Only the selected entry stays active and gets the hair material; an index outside the
        // array leaves every entry inactive.
        for (int i = 0; i < hairCount; i++)
        {
            m_hair[i].SetActive(i == curHairSelection);
            if (i == curHairSelection)
            {
                SkinnedMeshRenderer hairMeshRenderer = m_hair[i].GetComponent<SkinnedMeshRenderer>();
                hairMeshRenderer.material = m_hairMaterial;
            }

        }
    }

    private void RollFacialHair(int index = -1)
    {
        int hairCount = m_facialHair.Length;
        // With no facial-hair objects there is nothing to switch; otherwise a random roll always
        // leaves exactly one entry active.
        if (hairCount == 0)
        {
            return;
        }
        int curHairSelection = UnityEngine.Random.Range(0, hairCount);
        if (index >= 0)
        {
            curHairSelection = index;
        }
        for (int i = 0; i < hairCount; i++)
        {
            m_facialHair[i].SetActive(i == curHairSelection);
            if (i == curHairSelection)
            {
                SkinnedMeshRenderer hairMeshRenderer = m_facialHair[i].GetComponent<SkinnedMeshRenderer>();
                hairMeshRenderer.material = m_hairMaterial;
            }

        }
    }


    private void RollHairColor(int index = -1)
    {
        // Reads m_bodyType, so RollBody must already have run.
        m_hairMaterial = GetRandomMaterial(m_bodyType.m_hairMaterials, index);

        int numHairMaterials = m_hairMaterialIndexes.Length;
        for (int i = 0; i < numHairMaterials; i++)
        {
            SetMaterial(m_meshRenderer, m_hairMaterialIndexes[i], m_hairMaterial);
        }
    }

    private void RollBody(int index = -1)
    {
        int bodyTypeCount = m_bodyTypes.Length;
        int curBodySelection = UnityEngine.Random.Range(0, bodyTypeCount);
        if (index >= 0)
        {
            curBodySelection = index;
        }
        // Stored for RollHairColor, which draws from this body type's hair list.
        m_bodyType = m_bodyTypes[curBodySelection];

        Material bodyMaterial = m_bodyType.m_bodyMaterial;
        int numBodyMaterials = m_bodyMaterialIndexes.Length;
        for (int i = 0; i < numBodyMaterials; i++)
        {
            SetMaterial(m_meshRenderer, m_bodyMaterialIndexes[i], bodyMaterial);
        }
    }

    private void RollShirt(int index = -1)
    {
        Material shirtMaterial = GetRandomMaterial(m_shirtMaterials, index);
        SetMaterial(m_meshRenderer, m_shirtMaterialIndex, shirtMaterial);
    }

    private void RollPants(int index = -1)
    {
        // Pants and shoes are optional: an empty material list leaves those slots as they are.
        if(m_pantsMaterials.Length == 0)
        {
            return;
        }
        Material pantsMaterial = GetRandomMaterial(m_pantsMaterials, index); ;
        SetMaterial(m_meshRenderer, m_pantsMaterialIndex, pantsMaterial);
    }

    private void RollShoes(int index = -1)
    {
        if(m_shoesMaterials.Length == 0)
        {
            return;
        }
        Material shoeMaterial = GetRandomMaterial(m_shoesMaterials, index); ;
        SetMaterial(m_meshRenderer, m_shoeMaterialIndex, shoeMaterial);
    }

    /// <summary>
    /// Returns materials[index] for a non-negative index, otherwise a uniformly random element.
    /// </summary>
    private Material GetRandomMaterial(Material[] materials, int index = -1)
    {
        int materialCount = materials.Length;
        int curMaterialSelection = UnityEngine.Random.Range(0, materialCount);
        if(index >= 0)
        {
            curMaterialSelection = index;
        }
        return materials[curMaterialSelection];
    }

    private void SetMaterial(SkinnedMeshRenderer meshRenderer, int materialIndex, Material material)
    {
        // Renderer.materials returns a copy of the array, so the changed element only takes effect
        // once the whole array is assigned back.
        Material[] materials = meshRenderer.materials;
        materials[materialIndex] = material;
        meshRenderer.materials = materials;
    }
}
