using UnityEngine;

/// <summary>
/// Thug randomizer.
/// </summary>
public class ThugRandomizer : MonoBehaviour {

    public Animator m_animator;
    public SkinnedMeshRenderer m_meshRenderer;

    public ThugWeapon[] m_weapons;
    private ThugWeapon m_selectedWeapon;

    public Material[] m_outfitMaterials;

    public GameObject[] m_headAccessories;

    public Material m_hoodieMaterial;
    public GameObject m_hoodieHeadAccessory;

    private void OnEnable()
    {
        RollWeapon();
        RollOutfit();
        RollHeadAccessory();
    }
        

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the count is passed to reach every weapon;
    /// with 3 weapons the roll is 0, 1 or 2.
    /// </summary>
    private void RollWeapon(int index = -1)
    {
        int count = m_weapons.Length;
        int weaponIndex = Random.Range(0, count);

        // Manual override
        if (index >= 0)
        {
            weaponIndex = index;
        }

        for (int i=0; i<count; ++i)
        {
            m_weapons[i].gameObject.SetActive(weaponIndex == i);
            // Sets one animator bool per weapon, such as HasKnife, true only for the chosen
            // weapon, so the animator parameters must exist for every type.
            m_animator.SetBool("Has" + m_weapons[i].m_type.ToString(), weaponIndex == i);

            if (weaponIndex == i)
            {
                m_selectedWeapon = m_weapons[i];
            }
        }
    }

    private void RollOutfit(int index = -1)
    {
        // Same exclusive upper bound as the weapon roll, so the length is passed to reach every
        // outfit.
        int outfitIndex = Random.Range(0, m_outfitMaterials.Length);

        // Manual override
        if (index >= 0)
        {
            outfitIndex = index;
        }

        m_meshRenderer.sharedMaterial = m_outfitMaterials[outfitIndex];

    }

    /// <summary>
    /// Must run after RollOutfit, because the choice depends on which material the outfit roll
    /// assigned.
    /// </summary>
    private void RollHeadAccessory(int index = -1)
    {
        int count = m_headAccessories.Length;

        // The hoodie outfit keeps its own hood and hides every other accessory.
        if (m_meshRenderer.sharedMaterial == m_hoodieMaterial)
        {
            m_hoodieHeadAccessory.SetActive(true);
            for (int i = 0; i < count; ++i)
            {
                 m_headAccessories[i].SetActive(false);
            }
            return;
        }
        else
        {
            m_hoodieHeadAccessory.SetActive(false);
        }

        // The range 0..count lets index count come up, which matches no accessory and leaves the
        // head bare.
        int accessoryIndex = Random.Range(0, count + 1);

        // Manual override
        if (index >= 0)
        {
            accessoryIndex = index;
        }
            
        for (int i=0; i<count; ++i)
        {
            m_headAccessories[i].SetActive(accessoryIndex == i);

        }
    }
}
