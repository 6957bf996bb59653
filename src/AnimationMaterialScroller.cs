/*
 * Scrolls one material's main texture offset every frame by a fixed amount per axis. When an
 * animator is set, the amount is scaled by the animator's "Speed" float, so the texture moves in
 * step with the animation.
 */
using UnityEngine;

public class AnimationMaterialScroller : MonoBehaviour {

    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private MeshRenderer m_meshRenderer;

    [SerializeField]
    private int m_materialIndex;

    [SerializeField]
    private Vector2 m_scrollSpeedModifier;

    private void Awake() {
            
    }

    private void Update() {
        float animSpeed = 1;
        if (m_animator != null) {
            animSpeed = m_animator.GetFloat("Speed");
        }
        Material material = m_meshRenderer.materials[m_materialIndex];
        Vector2 textureOffset = material.mainTextureOffset;
        // Example: Speed 2 and a modifier of (0.01, 0) move the offset 0.02 along x each frame.
        // The step is per frame, not per second.
        textureOffset.x += animSpeed * m_scrollSpeedModifier.x;
        textureOffset.y += animSpeed * m_scrollSpeedModifier.y;
        material.mainTextureOffset = textureOffset;
        m_meshRenderer.materials[m_materialIndex] = material;
    }
}
