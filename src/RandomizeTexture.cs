/*
 * On each enable, shows a randomly chosen texture from m_textures on the required UITexture and
 * then calls MakePixelPerfect on it.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class RandomizeTexture : MonoBehaviour
{
    [SerializeField] private Texture[] m_textures;
	
    private UITexture m_uiTexture;

    private void OnEnable()
    {
        if(m_uiTexture == null)
        {
            m_uiTexture = GetComponent<UITexture>();
        }

        // The int overload excludes the upper bound, so every index is valid; an empty array
        // throws here.
        Texture nextTexture = m_textures[Random.Range(0, m_textures.Length)];
        m_uiTexture.mainTexture = nextTexture;
        m_uiTexture.MakePixelPerfect();
    }
}
