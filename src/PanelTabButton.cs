/*
 * Tab button that adds its panel to the panel manager when activated and removes it when
 * deactivated.
 */
using UnityEngine;

public class PanelTabButton : TabButton
{	
	[SerializeField] private GameObject m_panel;
	
	public override void Activate ()
	{
		base.Activate ();
		PanelManager.Instance.AddPanel(m_panel);
	}
	
	public override void Deactivate ()
	{
		base.Deactivate ();
		PanelManager.Instance.RemovePanel(m_panel);
	}
}
