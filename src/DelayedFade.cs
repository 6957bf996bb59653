/*
 * Fades every MeshRenderer under the object from opaque to clear. After a delay, the shader's
 * _AlphaValue goes from 1 to 0 over the fade duration, and each enable restarts at full alpha.
 */
using UnityEngine;

public class DelayedFade : MonoBehaviour {

    [SerializeField]
    private float m_delay = 1f;

    [SerializeField]
    private float m_fadeDuration = 0.25f;

    private float m_initialDelay;

    private MeshRenderer[] m_renderers;
    private int m_numRenderers;

    private void Awake() {
        // The configured delay is stored separately because Update counts m_delay down. OnEnable
        // restores it, so a reused object fades again.
        m_initialDelay = m_delay;
        m_renderers = GetComponentsInChildren<MeshRenderer>();
        m_numRenderers = m_renderers.Length;
    }

    private void OnEnable() {
        m_delay = m_initialDelay;
        SetAlpha(1f);
    }

    void Update() {
        m_delay -= Time.deltaTime;
        if (m_delay <= 0f) {
            // Time past zero gives the fade progress. With a 0.25 s fade, m_delay at -0.1 gives i
            // = 0.4 and alpha 0.6, and the Min holds i at 1 once fully clear.
            float i = Mathf.Min(-m_delay / m_fadeDuration, 1f);
            float val = Mathf.Lerp(1f, 0f, i);
            SetAlpha(val);
        }
    }

    private void SetAlpha(float value) {
        for (int i = 0; i < m_numRenderers; i++) {
            MeshRenderer mr = m_renderers[i];
            Material material = mr.material;
            material.SetFloat("_AlphaValue", value);
            mr.material = material;
        }
    }
}
