/*
 * Destroys its GameObject once one duration of the attached ParticleSystem has passed after Start.
 */
using UnityEngine;

public class DestroyParticleOnComplete : MonoBehaviour
{
    public void Start()
    {
        float duration = GetComponent<ParticleSystem>().duration;

        Invoke("OnComplete", duration);
    }

    public void OnComplete()
    {
        Destroy(gameObject);
    }
}
