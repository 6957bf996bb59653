/*
 * Keeps this object at the midpoint of the first two twin characters found at start, updated in
 * late update.
 */
using UnityEngine;

public class CenterOnTwins : MonoBehaviour
{
    TwinCharacter[] m_twins;

    void Start ()
    {
        m_twins = FindObjectsOfType<TwinCharacter>() as TwinCharacter[];    
    }
    
    void Update ()
    {
    }

	void LateUpdate ()
	{
        transform.position = ( m_twins[ 0 ].transform.position + m_twins[ 1 ].transform.position ) / 2.0f;
    }
}
