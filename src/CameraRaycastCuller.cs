using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks one object faded for blocking the camera: its renderers, current fade amount and original
/// materials for restoring.
/// </summary>
public class CulledObject
{
    public GameObject m_object;
    public List< Renderer > m_renderers = new List<Renderer>();
    public bool m_culledThisFrame;
    public float m_fade;
    public Dictionary< int, Material[] > m_originalMaterialsMap = new Dictionary<int, Material[]>();
    
    public CulledObject( GameObject gameObject, Renderer[] renderers, Shader transparentShader, bool shouldSwapNormal = false )
    {
        m_object = gameObject;
		
		int len = renderers.Length;
		for( int i = 0; i < len; ++i )
		{
			Renderer renderer = renderers[ i ];
			
			// Skip renderers that belong to particle systems
			if ( renderer.particleSystem == null )
			{
				m_renderers.Add( renderer );
			}
		}
       
        foreach ( Renderer renderer in m_renderers )
        {
            // Save off original materials
            Material[] originalMaterials = renderer.materials;
            
            // Create new materials
            int count = originalMaterials.Length;
            Material[] newMaterials = new Material[ count ];
            for ( int j = 0; j < count; ++j )
            {
                Material oldMaterial = originalMaterials[ j ];
                // Each material is rebuilt on the transparent shader, copying colour, texture
                // offset and scale, and main texture, with _Diffuse preferred over the main
                // texture when present.
                Material newMaterial = new Material( transparentShader );
                if ( oldMaterial.HasProperty( "_Color" ) )
                {
                    newMaterial.color = oldMaterial.color;    
                }
                newMaterial.mainTextureOffset = oldMaterial.mainTextureOffset;
                newMaterial.mainTextureScale = oldMaterial.mainTextureScale;
                if ( oldMaterial.HasProperty( "_Diffuse" ) )
                {
                    newMaterial.mainTexture = oldMaterial.GetTexture( "_Diffuse" );
                }
                else
                {
                    newMaterial.mainTexture = oldMaterial.mainTexture;
                }
                
                if( shouldSwapNormal ) {
                    newMaterial.SetTexture( "_Normal_Map", oldMaterial.GetTexture( "_Normal_Map" ) );
                }
                
                newMaterials[ j ] = newMaterial;
            }
            
            // Assign new materials
            renderer.materials = newMaterials;
            
            // Save off original materials
            m_originalMaterialsMap.Add( renderer.GetInstanceID(), originalMaterials );
        }
    }

    //
    // Updates the alpha component of a material
    //
    public void UpdateAlpha( float newAlpha )
    {
        foreach ( Renderer renderer in m_renderers )
        {
            Material[] mats = renderer.materials;
            int count = mats.Length;
            for ( int i = 0; i < count; ++i )
            {
                Material mat = mats[ i ];
                mat.SetFloat( "_Alpha", newAlpha );
                
                // Refresh color since material is copied on renderer.materials call
                if ( mat.HasProperty( "_Color" ) )
                {
                    Color tempColor = mat.color;
                    mat.color = tempColor;
                }
            }
            
            // You need to assign mats back to the materials array on the renderer, otherwise the changes
            // to the materials go away. Alternatively, you can use renderer.material.setFloat, but the engion
            // internally calls GetMaterials every single time, which is slow because it copies the materials
            // array each time.
            renderer.materials = mats;
        }    
    }
	
	//
	// Updates a float property on all of the culled objects materials,
	public void UpdateFloatProperty( string propertyKey, float value )
	{
		foreach ( Renderer renderer in m_renderers )
		{
			Material[] mats = renderer.materials;
			int count = mats.Length;
			for ( int i = 0; i < count; ++i )
			{
				Material mat = mats[ i ];
				mat.SetFloat( propertyKey, value );
			}
			renderer.materials = mats;
		}    
	}
	
	//
	// Updates a color property on all of the culled objects materials
	public void UpdateColorProperty( string propertyKey, Color value )
	{
		foreach ( Renderer renderer in m_renderers )
		{
			Material[] mats = renderer.materials;
			int count = mats.Length;
			for ( int i = 0; i < count; ++i )
			{
				Material mat = mats[ i ];
				mat.SetColor( propertyKey, value );
			}
			renderer.materials = mats;
		}    
	}

    /// <summary>
    /// Puts the saved original materials back; the transparent copies are just dropped.
    /// </summary>
    public void MakeOpaque()
    {
        foreach ( Renderer culledRenderer in m_renderers )
        {
            culledRenderer.materials = m_originalMaterialsMap[ culledRenderer.GetInstanceID() ];
        }
    }
}

/// <summary>
/// Fades out objects between the camera and CullingPoint each frame and fades them back in once
/// they stop blocking.
/// </summary>
public class CameraRaycastCuller : MonoBehaviour
{
    [SerializeField] private Shader m_transparentShader = null;
    [SerializeField] private Shader m_opaqueShader = null; // Declared, but never used
    [SerializeField] private LayerMask m_layerMask = 0;
    private Vector3 m_cullingPoint;
	private List< CulledObject > m_culledObjects = new List<CulledObject>();

	public Vector3 CullingPoint
	{
		get { return m_cullingPoint;  }
		set { m_cullingPoint = value; }
	}
	
    /// <summary>
    /// At most 70% fade, so a blocker is never drawn below an alpha of 0.3.
    /// </summary>
    private const float FadeValue = 0.7f;
    /// <summary>
    /// For example, 0.7 divided by 1.8 means about 0.39 seconds to fully fade out or back in.
    /// </summary>
    private const float FadeSpeed = 1.8f;
    
    void Update()
    {
		// Raycast and cull objects
		CullObjects();

		// Loop through culled objects and cull them if they are hit, uncull if they aren't
		UpdateCulledObjects();
    }
	
	void UpdateCulledObjects()
	{
		int numObjects = m_culledObjects.Count;
		for ( int i = 0; i < numObjects; ++i )
		{
			CulledObject culledObject = m_culledObjects[i];
			// The flag is set by CullObjects earlier in the same Update, so the call order in
			// Update matters.
			if ( culledObject.m_culledThisFrame == true )
			{
				// Reset bool for next frame
				culledObject.m_culledThisFrame = false;
				
				// Fade in if we haven't reached a max fade
				culledObject.m_fade += Time.deltaTime * FadeSpeed;
				if ( culledObject.m_fade > FadeValue )
				{
					culledObject.m_fade = FadeValue;
				}
				culledObject.UpdateAlpha( 1.0f - culledObject.m_fade );
			}
			else
			{
				// Fade out
				culledObject.m_fade -= Time.deltaTime * FadeSpeed;
				if ( culledObject.m_fade <= 0.0f )
				{
					culledObject.MakeOpaque();
					
					// Stop tracking the restored object
					m_culledObjects.RemoveAt( i );
					// Steps the index and count back after removing, so the next object is not
					// skipped.
					--i;
					--numObjects;

				}
				else
				{
					// Update fade
					culledObject.UpdateAlpha( 1.0f - culledObject.m_fade );
				}
			}
		}
	}
	
	void CullObjects()
	{
		// Setup raycast to focus point 
        Vector3 deltaFocus = m_cullingPoint - transform.position;
    	float distToFocus = deltaFocus.magnitude;
		// Places the ray start distToFocus ahead along the camera's forward and casts back toward
		// the camera, so hits lie between there and the camera.
		Vector3 position = transform.position + transform.TransformDirection(Vector3.forward * distToFocus);
		
        RaycastHit[] hitResult;
        // A zero distance casts nothing.
        if ( distToFocus > 0.0f )
	        hitResult = Physics.RaycastAll( position, -transform.forward, distToFocus, m_layerMask );
        else
	        hitResult = null;
        if ( hitResult != null )
        {
	        int numHitResults = hitResult.Length;
	        for ( int i = 0; i < numHitResults; ++i )
	        {
		        RaycastHit hit = hitResult[ i ];
		        
		        // Figure out the object we hit
		        GameObject hitObject = hitResult[ i ].collider.gameObject;
				
		        CulledObject culledObject = null;
		        
				// Look to see if this culledObject already exists
				int numExistingObjects = m_culledObjects.Count;
				for ( int j = 0; j < numExistingObjects; ++j )
				{
					CulledObject compObject = m_culledObjects[ j ];
					if ( compObject.m_object == hitObject )
					{
						culledObject = m_culledObjects[ j ];
						break;
					}
				}
		        
		        // If the culled object doesn't exist, create it
		        if ( culledObject == null )
		        {
			        // Ignore all particle systems
			        if ( hitObject.particleSystem != null
				        || hitObject.particleEmitter != null )
			        {
				        // A skipped object is never tracked, so it is tested again on every hit.
				        continue;
			        }
			        
			        // Get renderers
			        Renderer[] renderers = hitObject.GetComponentsInChildren<Renderer>();
			        
			        if ( renderers == null || renderers.Length == 0 )
			        {
				        continue;
			        }
			        
			        // Create culled object
			        culledObject = new CulledObject( hitObject, renderers, m_transparentShader );
			        
			        // Add to list of culled objects
			        m_culledObjects.Add( culledObject );
		        }
		        
		        // Set cull to turn this frame
		        culledObject.m_culledThisFrame = true;
	        }
        }
	}
}
