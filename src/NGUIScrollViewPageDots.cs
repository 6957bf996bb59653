/*
 * Shows one page dot under m_grid for each child of the UICenterOnChild's object. The dot whose
 * index matches the currently centred child is highlighted. Dots are rebuilt when the component is
 * enabled or a new UICenterOnChild is assigned, and refreshed from the onCenter callback. Dot
 * order follows child order, so dot i stands for child i.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIScrollViewPageDots : MonoBehaviour
{
	[SerializeField] private UIGrid m_grid;
	
	[SerializeField] private UICenterOnChild m_centerOnChild;
	public UICenterOnChild CenterOnChild
	{
		get {return m_centerOnChild;}
		// Unhooks the previous centerer before rebuilding against the new one's transform, so only
		// one centerer drives the dots.
		set
		{
			if(m_centerOnChild != null)
			{
				m_centerOnChild.onCenter -= new UICenterOnChild.OnCenterCallback(OnObjectCentered);
			}
			
			m_centerOnChild = value;
			m_parentTransform = m_centerOnChild.gameObject.transform;
			
			CreateDots();
			
			m_centerOnChild.onCenter += new UICenterOnChild.OnCenterCallback(OnObjectCentered);
		}
	}
	private Transform m_parentTransform;
	
	[SerializeField] private UIAtlas m_dotAtlas;
	
	[SerializeField] private string m_dotFocusedSpriteName;
	[SerializeField] private string m_dotUnfocusedSpriteName;
	
	private List<GameObject> m_dots = new List<GameObject>();
	
	private void OnEnable()
	{
		if(m_parentTransform == null)
		{
			m_parentTransform = m_centerOnChild.gameObject.transform;
		}
		
		CreateDots();
		
		// Removing before adding keeps a single subscription even if the setter already added one.
		m_centerOnChild.onCenter -= new UICenterOnChild.OnCenterCallback(OnObjectCentered);
		m_centerOnChild.onCenter += new UICenterOnChild.OnCenterCallback(OnObjectCentered);
	}
	
	private void OnObjectCentered(GameObject centeredObject)
	{
		UpdateDots();
	}
	
	private void UpdateDots()
	{
		if(m_centerOnChild != null)
		{
			GameObject centeredItem = m_centerOnChild.centeredObject;
			int numDots = m_dots.Count;
			// While nothing is centred yet, the first dot is shown as focused.
			if(centeredItem == null)
			{
				for(int i = 0; i < numDots; i++)
				{
					UISprite dot = m_dots[i].GetComponentInChildren<UISprite>();
					dot.spriteName = (i == 0) ? m_dotFocusedSpriteName : m_dotUnfocusedSpriteName;
				}
				return;
			}
				
			for(int i = 0; i < numDots; i++)
			{
				UISprite dot = m_dots[i].GetComponentInChildren<UISprite>();
				// Relies on the parent still having at least as many children as there are dots,
				// as it did when CreateDots ran.
				if(m_parentTransform.GetChild(i).gameObject == centeredItem)
				{
					dot.spriteName = m_dotFocusedSpriteName;
				}
				else
				{
					dot.spriteName = m_dotUnfocusedSpriteName;
				}
				dot.MakePixelPerfect();
			}
		}
	}
	
	private void CreateDots()
	{
		DestroyDots();
		
		if(m_parentTransform != null)
		{
			int numDots = m_parentTransform.childCount;
			for(var i = 0; i < numDots; i++)
	        {
	            GameObject dotGo = new GameObject("PageDot");
				dotGo.transform.parent = m_grid.transform;
				dotGo.transform.localScale = Vector3.one;
				
	            UISprite dotSprite = NGUITools.AddSprite(dotGo, m_dotAtlas, m_dotUnfocusedSpriteName);
				dotSprite.MakePixelPerfect();
	            
				m_dots.Add(dotGo);
	        }
		}
        
        m_grid.Reposition();
		
		// New dots start unfocused; this applies the current centred state straight away.
		UpdateDots();
	}
	
	private void DestroyDots()
	{
		while(m_dots.Count > 0)
		{
			GameObject go = m_dots[0];
			// Destroy takes effect at the end of the frame, so the dot is first moved out of the
			// grid to keep it out of the Reposition below.
			go.transform.parent = m_grid.transform.parent;
			Object.Destroy(m_dots[0]);
			m_dots.RemoveAt(0);
		}
		
		m_grid.Reposition();
	}
	
	private void OnDisable()
	{
		m_centerOnChild.onCenter -= new UICenterOnChild.OnCenterCallback(OnObjectCentered);
	}
}
