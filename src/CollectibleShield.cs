/*
 * Shield pickup that flies across the screen to the shields HUD icon and then grants the player
 * one shield. DrawToPlayer moves it from the main camera's view into the 2D UI camera's world
 * space, puts it on the UI layer and shrinks it. Once the icon transform is known, Update eases it
 * toward that icon every frame. On arrival onCollected recycles it, adds the shield to the player
 * character and raises the static sound and shield events.
 */
using UnityEngine;

public class CollectibleShield : MonoBehaviour
{
    private const int ShieldsToAdd = 1;

    private static float DURATION = 6.5f;

    private float m_impulseX = 2.0f;
    private float m_impulseY = -2.0f;

    private float m_impulseZ;
    

    private float m_lerpTime;
    private bool m_isfollowing ;
    private float m_timerTillFollow;
    protected Transform m_playerTransform; 
    private Transform m_targetTransform; 
    

    public delegate void SndCollectShieldHandler();
    public static event SndCollectShieldHandler OnSndShieldCollected;

    public delegate void CollectShieldHandler(float percentIncreased);
    public static event CollectShieldHandler OnShieldCollected;
    
    private GameObject m_targetPlayer;

    private float m_rotation;
    
    

    public void DrawToPlayer(GameObject player)
    {
        if (player != null) {
            m_targetPlayer = player;
        }

        // Finding the icon is what arms the follow logic in Update; before this call the shield
        // only spins.
        m_targetTransform = GameObject.Find ("Sprite - Shields Collected Icon").transform;

       
        Camera camera = GameObject.Find("2DCamera").GetComponent<Camera>();


        // now project myself into 2d camera space
        transform.position = camera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(transform.position));


        // After the viewport round-trip keeps x and y on the same screen point, z is flattened
        // onto the 2D camera's plane.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);  


        // need this for item to render behind sprite
        transform.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));

       
        transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);



    }


    public void AddRandomForce()
    {
        transform.rigidbody.AddForce(new Vector3(m_impulseX, m_impulseY,m_impulseZ), ForceMode.Impulse);
    }   

    protected void Update()
    {
        m_rotation += Time.deltaTime * 45f;
        transform.rotation = Quaternion.AngleAxis(Time.deltaTime * 45f, new Vector3(0, 1, 0)) * transform.rotation;

        if (m_targetTransform == null)
        {
            return;
        }

        
        m_timerTillFollow -= Time.deltaTime;
        // m_timerTillFollow is not assigned in this class, so it starts at zero and following
        // begins on the first frame after DrawToPlayer.
        if(m_timerTillFollow <= 0)
        {
            if (!m_isfollowing)
            {
                m_lerpTime = Time.time;
                m_isfollowing = true;
            }

            Vector3 followPosition = m_targetTransform.position;

            Vector3 targetDir = followPosition - transform.position;
            float dist = targetDir.magnitude;
            // The lerp factor is elapsed time divided by 6.5 seconds per unit of remaining
            // distance, applied to the current position each frame, so the pull speeds up as the
            // gap closes. At 2 units away after 1.3 seconds it is 1.3/13 = 0.1, which moves the
            // shield 10% of the way.
            float interval = dist * DURATION;
            if (dist != 0)
            {
                targetDir = targetDir / dist;
            }
            
            float elapsedTime = Time.time - m_lerpTime;
            float lerpTime = elapsedTime / interval;
            
            Vector3 newPosition = Vector3.Lerp(transform.position, followPosition, lerpTime);
            
            transform.position = newPosition;

            if (lerpTime >= 1)
            {
                onCollected(GameplayManager.Instance.PlayerCharacter);
            }
        }
    }

    protected void onCollected(Character character)
    {
        ResourceFactory.RecycleGameObject(this.gameObject);
        character.OnShieldCollected(ShieldsToAdd);

        
        if (OnSndShieldCollected != null)
        {
            OnSndShieldCollected();
        }

        if (OnShieldCollected != null)
        {
            OnShieldCollected(1f);
        }
    }
}
