/*
 * On Start, sets the Animator's RunVariance integer to a random value from 0 to m_variations minus
 * 1, so with the default of 1 it is always 0.
 */
using UnityEngine;

public class RunParameterRandomizer : MonoBehaviour
{
	[SerializeField] private int m_variations = 1;

	void Start()
	{
		Animator anim = gameObject.GetComponent<Animator>();
		anim.SetInteger("RunVariance", (int)Random.Range(0, m_variations));
	}

	void Update()
	{
	
	}
}
