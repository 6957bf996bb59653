/*
 * Waits m_delay seconds of scaled time after Start, then makes the required ExploderObject on the
 * same GameObject explode.
 */
using UnityEngine;
using System.Collections;
using Exploder;

[RequireComponent(typeof(ExploderObject))]
public class ExplodeAfterDelay : MonoBehaviour
{
    [SerializeField] private float m_delay;

    private void Start()
    {
        StartCoroutine(Explode(m_delay));
    }
    
    private IEnumerator Explode(float delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<ExploderObject>().Explode();
    }
}
