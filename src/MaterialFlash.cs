/*
 * Swaps the materials of registered objects between a flash material and their recorded originals
 * on a timer. RegisterGameObject snapshots each renderer's materials into a MaterialLink, so
 * registration must follow Awake, which creates the lists. Update counts down toggles and calls
 * SetAllGameObjectsToMaterial with either the flash material or null, which restores the snapshot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flash a material by switching between it and the material's original
/// </summary>
public class MaterialFlash : MonoBehaviour
{
	private const bool MaterialFlashEnable = false;
    private UnityEngine.Material m_materialToFlash;
    private int m_flashTogglesLeft;
    /// <summary>
    /// Seconds between toggles; also the countdown reset value.
    /// </summary>
    private float m_timePerFlash = 0.1f;
    private float m_timeUntilFlashToggle;
    /// <summary>
    /// Chooses the flash material for the next toggle and flips after every toggle.
    /// </summary>
    private bool m_flashThisFrame;
    private List<GameObject> m_registeredGameObjects;
    private List<MaterialLink> m_materialLinks;


    private void Awake()
    {
        m_registeredGameObjects = new List<GameObject>();
        m_materialLinks = new List<MaterialLink>();
    }

    private void Start()
    {
    }
	
	public void RegisterGameObject(GameObject gameObject)
	{
		m_registeredGameObjects.Add(gameObject);
		// The snapshot is taken now, so material changes made to the renderer later are not
		// restored.
		m_materialLinks.Add(new MaterialLink(gameObject, new List<UnityEngine.Material>(gameObject.renderer.materials)));
	}
		
    private void Update()
    {
        if(m_flashTogglesLeft > 0)
        {
            m_timeUntilFlashToggle -= Time.deltaTime;

            if(m_timeUntilFlashToggle <= 0)
            {
                // With 4 toggles and the flag false: restore, flash, restore, then restore again,
                // because no toggles are left.
                m_flashTogglesLeft--;
                m_timeUntilFlashToggle = m_timePerFlash;

                // The final toggle always restores the originals, so the object never ends on the
                // flash material.
                if(m_flashThisFrame && 
                    m_flashTogglesLeft > 0)
                {
                    SetAllGameObjectsToMaterial(m_materialToFlash);
                }
                else
                {
                    SetAllGameObjectsToMaterial(null);
                }
                m_flashThisFrame = !m_flashThisFrame;
            }
        }
    }

    private void SetAllGameObjectsToMaterial(UnityEngine.Material material)
    {
        // Guards calls made before Awake has created the list.
        if (m_materialLinks == null)
        {
            return;
        }
        //loop through all material links
        int len = m_materialLinks.Count;
        for (int i = 0; i < len; i++)
        {
            //for each link
            for (int j = 0; j < m_materialLinks[i].gameObject.renderer.materials.Length; j++)
            {
                //skip the hands... replace the rest
                if(m_materialLinks[i].gameObject.renderer.materials[j].name == "Mat_Seer_Hands (Instance)"
                    || m_materialLinks[i].gameObject.renderer.materials[j].name == "Mat_Seer_Hands")
                    continue;
                
                if (material != null)
                {
                    // The materials getter returns a copied array, so the slot must be set in the
                    // copy and the array assigned back.
                    var mats = m_materialLinks[i].gameObject.renderer.materials;
                    mats[j] = material;
                    m_materialLinks[i].gameObject.renderer.materials = mats;
                }
                else
                {
                    var mats = m_materialLinks[i].gameObject.renderer.materials;
                    // Indexes the snapshot by slot, which relies on the renderer still having at
                    // least as many slots as when it was registered.
                    mats[j] = m_materialLinks[i].materials[j];
                    m_materialLinks[i].gameObject.renderer.materials = mats;
                }
            }
        }

    }

    public void Flash(float timePerFlash, int numFlashes, UnityEngine.Material material)
    {
    }
}

/// <summary>
/// Pairs a game object with the material list recorded when it was registered.
/// </summary>
internal class MaterialLink
{
    public GameObject gameObject;
    public List<UnityEngine.Material> materials;
    
    public MaterialLink(GameObject gameObject, List<UnityEngine.Material> materials)
    {
        this.gameObject = gameObject;
        this.materials = materials;
    }
}
