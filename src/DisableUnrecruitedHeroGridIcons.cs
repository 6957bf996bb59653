/*
 * On enable, disables the button of each hero grid icon under the panel's icon grid whose
 * character is not recruited; recruited icons are left as they are.
 */
using UnityEngine;

public class DisableUnrecruitedHeroGridIcons : MonoBehaviour
{
	[SerializeField] private HeroSelectPanel m_heroSelectPanel;
	
	private void OnEnable()
	{
		HeroSelectGridIcon[] icons = m_heroSelectPanel.HeroIconGrid.GetComponentsInChildren<HeroSelectGridIcon>();
		for (int i = 0, ilen = icons.Length; i < ilen; i++)
		{
			HeroSelectGridIcon icon = icons[i];
			CharacterDefinition definition = CharacterManager.GetCharacterDefinition(icon.Character);
			
			if (!definition.IsRecruited)
			{
				icon.Button.isEnabled = false;
			}
		}
	}
}
