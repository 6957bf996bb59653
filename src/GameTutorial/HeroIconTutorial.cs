/*
 * Tutorial step that completes as soon as any hero grid icon is selected, listening to the static
 * selection event only while enabled.
 */
namespace GameTutorial
{
	public class HeroIconTutorial : Tutorial
	{
		private void OnEnable()
		{
			HeroSelectGridIcon.OnGridIconSelected += OnGridIconSelected;
		}
		
		private void OnDisable()
		{
			HeroSelectGridIcon.OnGridIconSelected -= OnGridIconSelected;
		}
		private void OnGridIconSelected(HeroSelectGridIcon icon)
		{
			FireEventTutorialComplete();
		}
	}
}
