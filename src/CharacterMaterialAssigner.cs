using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used to specific which material gets attached to the character prefab for certain characters. This is necessary because the character prefabs
/// are not using Unity materials, and are instead using FBX materials. The FBX materials do not work with some surface shaders, and must be overriden.
/// The overriding is done in this class.
/// </summary>
public class CharacterMaterialAssigner : MonoBehaviour {
    
    /// <summary>
    /// The serialized data for assigning a material to any characters that hold it.
    /// </summary>
    [System.Serializable]
    private struct MaterialAssigner {
        /// <summary>
        /// Any character class in this list gets the material on initialization; a class in more
        /// than one assigner takes the last one.
        /// </summary>
        public List<CharacterManager.Characters> m_characters;
        public Material m_material;
    }
    
    [SerializeField]
    private List<MaterialAssigner> m_materialAssigners;
    
    void OnEnable() {
        Character.OnCharacterInitialized += OnCharacterInitialized;
    }
    
    void OnDisable() {
        Character.OnCharacterInitialized -= OnCharacterInitialized;
    }
    
    /// <summary>
    /// Runs for every initialized character and checks all assigners, so the cost grows with
    /// assigners times listed classes.
    /// </summary>
    void OnCharacterInitialized(Character character) {
        // go through any material assigners, and assign their materials to the right character
        int count = m_materialAssigners.Count;
        for (int i = 0; i < count; i++) {
            MaterialAssigner materialAssigner = m_materialAssigners[i];
            
            int characterCount = materialAssigner.m_characters.Count;
            for (int j = 0; j < characterCount; j++) {
                // this is the character, overwrite the materials
                if (character.CharacterClass == materialAssigner.m_characters[j]) {
                    AssignMaterials(character.gameObject, materialAssigner.m_material);
                    
                    // special case for characters that have a death object, they get the material as well
                    ObjectEnablerDeathListener objectEnabler = character.gameObject.GetComponent<ObjectEnablerDeathListener>();
                    if (objectEnabler != null) {
                        // The death object is turned on during the assignment so its renderers are
                        // found, then turned off again; it is left inactive even if it was active
                        // before.
                        objectEnabler.DeathObject.SetActive(true);
                        AssignMaterials(objectEnabler.DeathObject, materialAssigner.m_material);
                        objectEnabler.DeathObject.SetActive(false);
                    }
                    
                    // The hologram flag is set only by the material's name, so renaming the
                    // material changes this behaviour.
                    if (materialAssigner.m_material.name.Contains("HoloGram")) {
                        character.IsHologram = true;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Assigns the specified material to the character game object.
    /// </summary>
    /// <param name="character">the character game object</param>
    /// <param name="material">the material to assign</param>
    private void AssignMaterials(GameObject character, Material material) {
        Renderer[] renderers = character.GetComponentsInChildren<Renderer>();
        
        int length = renderers.Length;
        for (int i = 0; i < length; i++) {
            Renderer renderer = renderers[i];
            
            // Renderer.materials returns a copy, so the array must be written back for the change
            // to apply; this creates per-renderer material instances.
            Material[] rendererMaterials = renderer.materials;
            
            // replace all materials
            for (int j = 0, jMax = rendererMaterials.Length; j < jMax; j++) {
                rendererMaterials[j] = material;
            }
            
            renderer.materials = rendererMaterials;
        }
        
    }
}
