/*
 * Crate-style object that takes a set number of weapon hits and then shatters through the Exploder
 * component on the same object. While hits remain, each hit tilts it 5 degrees; the last hit
 * explodes it and raises OnDestroyObject. When the explosion reports it has finished, one random
 * roll decides the experience and gem drops and a health orb always spawns. A second later the
 * object is hidden, OnRemoveObject is raised and the object is destroyed.
 */
using System;
using UnityEngine;

public class DestructibleObject : MonoBehaviour
{
    [SerializeField]
    [Range(0,1)]
    private float m_experienceChance;

    [SerializeField]
    [Range(0, 1)]
    private float m_gemChance;

    [Range(0,10)]
    [SerializeField]
    private int m_numHits;


    public delegate void DestroyObjectHandler(DestructibleObject destructibleObject);
    public event DestroyObjectHandler OnDestroyObject;
    public event DestroyObjectHandler OnRemoveObject;

    private Exploder.ExploderObject m_exploder;

    private void Start()
    {
        m_exploder = this.GetComponent<Exploder.ExploderObject>();

        // Set the tag so that explosions will damage it.
        tag = "Exploder";
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Weapon"))
        {
            // With m_numHits at 3, two weapon hits tilt the object and the third explodes it; a
            // value of 0 explodes it on the first hit.
            m_numHits -= 1;
            if(m_numHits <= 0)
            {
                Exploder.ExploderUtils.SetActive(gameObject, true);
                m_exploder.transform.position = Exploder.ExploderUtils.GetCentroid(this.gameObject);
                m_exploder.Radius = 1f;
                m_exploder.Explode(new Exploder.ExploderObject.OnExplosion(OnExplosion));
                if(OnDestroyObject != null)
                {
                    OnDestroyObject(this);
                }
            }
            else
            {
                transform.rotation = Quaternion.AngleAxis(5, Vector3.forward) * transform.rotation;
            }
           
        }
    }

    void OnExplosion(float time, Exploder.ExploderObject.ExplosionState state)
    {
        if (state == Exploder.ExploderObject.ExplosionState.ExplosionFinished)
        {
            // Invoke the remove destructibleObject because the explosion fx needs to finished playing.
            Invoke("removeCrate", 1);

            // spawn experience orb and or health orb

            
            float roll = UnityEngine.Random.Range(0f, 1f);
            // Both drops compare against the same roll. With an experience chance of 0.3 and a gem
            // chance of 0.5, a roll of 0.4 yields only a gem and a roll of 0.2 yields both; a
            // chance of 1 always drops.
            if (m_experienceChance >= roll)
            {
                GameObject expPrefab = ResourceFactory.LoadResource<GameObject>("Collectibles/ExperienceOrb");
                GameObject expObject = (GameObject)Instantiate(expPrefab, transform.position, Quaternion.identity);
                Orb experienceOrb = expObject.GetComponent<Orb>();
                if (experienceOrb != null)
                {
                    experienceOrb.AddRandomForce();
                    // The orb is pushed outward, then set to home in on the player after its
                    // follow delay.
                    experienceOrb.DrawToPlayer(GameplayManager.Instance.PlayerCharacter.gameObject);
                   
                }
            }

            
            
            if (m_gemChance >= roll)
            {
                GameObject gemPrefab = ResourceFactory.LoadResource<GameObject>("Collectibles/Gem");
                GameObject gemObject = (GameObject)Instantiate(gemPrefab, transform.position, Quaternion.identity);
                Orb gem = gemObject.GetComponent<Orb>();
                if (gem != null)
                {
                    gem.AddRandomForce();
                    gem.DrawToPlayer(GameplayManager.Instance.PlayerCharacter.gameObject);
                }
            }

            
            // The health orb is neither pushed nor drawn to the player.
            GameObject healthPrefab = ResourceFactory.LoadResource<GameObject>("Collectibles/HealthOrb");
            GameObject healthObject = (GameObject)Instantiate(healthPrefab, transform.position, Quaternion.identity);


        }
    }

    /// <summary>
    /// Called through Invoke by name, so renaming it stops the delayed removal.
    /// </summary>
    private void removeCrate()
    {
        Exploder.ExploderUtils.SetActive(this.gameObject, false);
        Exploder.ExploderUtils.SetVisible(this.gameObject, false);
        if(OnRemoveObject != null)
        {
            OnRemoveObject(this);
        }
        Destroy(gameObject);
    }
}
