/*
 * Each left mouse click swaps this object's materials for a single new material built from the
 * next shader in m_shaders, wrapping at the end. The new material gets the translucent white color
 * and m_texture.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	public Shader[] m_shaders;
	private int shaderIndex = 0;

	public Texture m_texture;
	Color color = new Color(1f, 1f, 1f, 0.6f);

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// The index moves before use, so the first click applies shader 1, and shader 0 comes
			// back only after the wrap.
			shaderIndex++;
			if (shaderIndex >= m_shaders.Length)
			{
				shaderIndex = 0;
			}
			
			Renderer renderer = GetComponent<Renderer>();
			Material[] mats = renderer.materials;
			Material[] newMats = new Material[1];
			
			Material oldMat = mats[0];
			
			Shader newShader = m_shaders[shaderIndex];
			Debug.Log("Setting shader to: " + newShader.name);
			Material newMat = new Material(newShader);
			
			// Only shaders that declare _Color get the 60%-alpha white.
			if (newMat.HasProperty("_Color"))
			{
				newMat.color = color;
			}
			
			newMat.mainTexture = m_texture;
			
			newMat.SetTexture("_Diffuse", m_texture);
			
			newMats[0] = newMat;
			
			// The renderer ends up with exactly one material, whatever count it had before.
			renderer.materials = newMats;
		}
	}
}
