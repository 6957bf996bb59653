/*
 * Plays a hero-select voice line on enable, and each frame sets every progress bar to its hero's
 * completed mission fraction.
 */
using UnityEngine;

public class InitialHeroSelectPanel : MonoBehaviour
{
    [SerializeField] private UIProgressBar[] m_liteVersionHeroProgress;

    private void OnEnable()
    {
        if(SfxLibrary.Instance != null)
        {
            SfxLibrary.Instance.VoHeroSelect();
        }
    }

    private void Update()
    {
        // Bar i tracks hero i of GetHeroCharacters.
        for(int i = 0, n = m_liteVersionHeroProgress.Length; i < n; ++i)
        {
            int missionsComplete = LiteVersionManager.Instance.GetCharacterProgress(CharacterManager.GetHeroCharacters()[i]).missionsComplete;
            int numMissions = LiteVersionManager.Instance.GetCharacterProgress(CharacterManager.GetHeroCharacters()[i]).numMissions;
            
            // The float casts avoid integer division: 3 of 12 gives 0.25, not 0.
            m_liteVersionHeroProgress[i].value = (float)missionsComplete / (float)numMissions;
        }

    }
}
