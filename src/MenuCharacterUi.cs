/*
 * Keeps the menu scene's lightmaps and ambient light restored and routes its camera into
 * GameState's menu render texture. Awake caches the lighting, and Update puts it back whenever the
 * global lightmap array is empty.
 */
using UnityEngine;

public class MenuCharacterUi : MonoBehaviour
{
    private LightmapData[] m_lightmaps;

    [SerializeField] private CameraEventDispatcher m_cameraEventDispatcher = null;
    private Color m_ambientLight;
    private Camera m_camera;

    private void Awake()
    {
        m_lightmaps = LightmapSettings.lightmaps;
        m_ambientLight = RenderSettings.ambientLight;
        m_camera = m_cameraEventDispatcher.Camera;
    }

    private void Start()
    {
        m_camera.targetTexture = GameState.MenuCharacterRenderTexture;
    }

    private void OnEnable()
    {
        // The target is cleared on each enable. The first post-render after that puts the render
        // texture back and unsubscribes, so later enables render one frame without it.
        m_camera.targetTexture = null;
        m_cameraEventDispatcher.OnCameraPostRender += OnPostRender;
    }

    private void OnDisable()
    {
        m_cameraEventDispatcher.OnCameraPostRender -= OnPostRender;
    }

    private void OnPostRender()
    {
        m_camera.targetTexture = GameState.MenuCharacterRenderTexture;
        m_cameraEventDispatcher.OnCameraPostRender -= OnPostRender;
    }

    private void Update()
    {
        if(LightmapSettings.lightmaps.Length == 0)
        {
            LightmapSettings.lightmaps = m_lightmaps;
            RenderSettings.ambientLight = m_ambientLight;
        }
    }
}
