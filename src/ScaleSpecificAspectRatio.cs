/*
 * Applies m_scale to the object when the screen's aspect ratio and pixel size fall inside the
 * configured bounds, and resets the scale to 1 otherwise. It runs on enable, every frame when
 * m_executeMode is OnUpdate, and in edit mode during rendering when m_executeInEditMode is set.
 */
using UnityEngine;

public class ScaleSpecificAspectRatio : MonoBehaviour
{
    [SerializeField] private AspectRatio m_minAspectRatio;
    [SerializeField] private AspectRatio m_maxAspectRatio;

    [SerializeField] private float m_minScreenWidth;
    [SerializeField] private float m_minScreenHeight;

    [SerializeField] private float m_maxScreenWidth = 99999;
    [SerializeField] private float m_maxScreenHeight = 99999;

    [SerializeField] private float m_scale = 1f;

    [SerializeField] private ExecuteMode m_executeMode;
    [SerializeField] private bool m_executeInEditMode;

    private void OnEnable()
    {
        Execute();
    }

    private void Update()
    {
        if(m_executeMode == ExecuteMode.OnUpdate)
        {
            Execute();
        }
    }

    private void OnRenderObject()
    {
        if(!Application.isPlaying && m_executeInEditMode)
        {
            Execute();
        }
    }

    private void Execute()
    {
        // Ratios are width divided by height, e.g. 16:9 gives 1.778, and values equal to a bound
        // count as inside. A Height of 0 gives an infinite or NaN ratio.
        float minAspectRatioValue = (float)m_minAspectRatio.Width / (float)m_minAspectRatio.Height;
        float maxAspectRatioValue = (float)m_maxAspectRatio.Width / (float)m_maxAspectRatio.Height;

        Vector2 mainGameViewSize = new Vector2(Screen.width, Screen.height);

        float currentAspectRatio = (float)Screen.width/(float)Screen.height;
        
        // Failing any single bound resets the scale. The default maximum sizes of 99999 leave
        // width and height effectively unbounded above.
        if (currentAspectRatio < minAspectRatioValue || 
            currentAspectRatio > maxAspectRatioValue || 
            mainGameViewSize.x > m_maxScreenWidth ||
            mainGameViewSize.x < m_minScreenWidth ||
            mainGameViewSize.y > m_maxScreenHeight ||
            mainGameViewSize.y < m_minScreenHeight
           )
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
        }
    }

    public static Vector2 GetMainGameViewSize()
    {
        // Reads the editor Game view size through reflection on a non-public static method. It
        // needs the UnityEditor assembly to be loadable; otherwise the type lookup returns null
        // and the next call throws.
        System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null, null);
        return (Vector2)Res;

    }

    [System.Serializable]
    public struct AspectRatio
    {
        public int Width;
        public int Height;
    }

    public enum ExecuteMode
    {
        OnEnable,
        OnUpdate
    }
}
