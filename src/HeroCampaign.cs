/*
 * Exposes inspector-assigned page objects and their label string ids read-only; NumPages counts
 * only the page array, not the labels.
 */
using UnityEngine;

public class HeroCampaign : MonoBehaviour
{
	[SerializeField] private GameObject[] m_pages;
	[SerializeField] private string[] m_pageLabelStringIds;
	
	public string[] PageLabelStringIds	
	{
		get
		{
			return m_pageLabelStringIds;
		}
	}
	
	public GameObject[] Pages
	{	
		get
		{
			return m_pages;
		}
	}
	
	public int NumPages
	{
		get
		{
			return m_pages.Length;
		}
	}
	
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
}
