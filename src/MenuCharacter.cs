/*
 * Drives a menu character model. It plays an effect when this hero is upgraded or recruited or
 * when any skill unlocks, and it cycles its animators between a looping idle and an occasional
 * alternate pose. Update watches the first animator's idle state and switches every animator to
 * the alternate pose after a random number of loops. Weapon trails turn on for that pose and off
 * once idle resumes.
 */
using Xft;
using UnityEngine;

public class MenuCharacter : MonoBehaviour
{
    [SerializeField] private CharacterManager.Characters m_character;
    [SerializeField] private ParticleSystem m_upgradeEffect = null;
    /// <summary>
    /// When this is left empty in the inspector, Awake collects every Animator in the children.
    /// </summary>
    [SerializeField] private Animator[] m_animators = null;
    private AnimatorStateInfo m_prevFrameStateInfo;
    [SerializeField] private XWeaponTrail[] m_weaponTrails;
    [SerializeField] private ParticleSystemTimeline m_inactiveIdleEffectTimeline = null;

    /// <summary>
    /// The number of loops the idle must exceed before the alternate pose plays. It is rerolled on
    /// each enable and after each switch.
    /// </summary>
    private int m_numIdleLoops;

    [SerializeField] private int m_minIdleLoops = 2;
    [SerializeField] private int m_maxIdleLoops = 8;

    [SerializeField] private string m_idleName = "Idle";
    [SerializeField] private string m_inactiveIdleName = "UI_AnimationLoop";

    private void Awake()
    {
        if(m_animators == null || m_animators.Length == 0)
        {
            m_animators = GetComponentsInChildren<Animator>();
        }
    }

    private void OnEnable()
    {
        UpgradeManager.OnUpgradeFinishedEvent += OnUpgradeFinished;
        CharacterSkillListItem.OnSkillUnlocked += OnSkillUnlocked;
        ConfirmHeroRecruitmentPanel.OnConfirmRecruitment += OnHeroRecruited;
        // Unity's integer Random.Range excludes the upper bound, so the defaults of 2 and 8 give 2
        // to 7 loops.
        m_numIdleLoops = Random.Range(m_minIdleLoops, m_maxIdleLoops);
        ActivateWeaponTrails(true);

        if(m_inactiveIdleEffectTimeline)
        {
            m_inactiveIdleEffectTimeline.Deactivate();
        }
    }

    private void OnDisable()
    {
        UpgradeManager.OnUpgradeFinishedEvent -= OnUpgradeFinished;
        CharacterSkillListItem.OnSkillUnlocked -= OnSkillUnlocked;
        ConfirmHeroRecruitmentPanel.OnConfirmRecruitment -= OnHeroRecruited;
        ActivateWeaponTrails(false);
    }

    private void OnUpgradeFinished(UpgradeableDefinition definition, CharacterManager.Characters character)
    {
        if (character != m_character)
        {
            return;
        }

        m_upgradeEffect.Play(true);
    }
    /// <summary>
    /// Unlike the other handlers, this one does not filter by character.
    /// </summary>
    private void OnSkillUnlocked(UpgradeableDefinition definition)
    {
        m_upgradeEffect.Play(true);
    }

    private void OnHeroRecruited(CharacterManager.Characters character)
    {
        if (character != m_character)
        {
            return;
        }

        m_upgradeEffect.Play(true);
    }

    private void Update()
    {
        // Only the first animator's base layer decides the timing, and the others receive the same
        // Play calls.
        Animator idleAnimator = m_animators[0];
        AnimatorStateInfo currStateInfo = idleAnimator.GetCurrentAnimatorStateInfo(0);

        // check if we're in our core 'idle' state but it's looped at least once (after transitioning state)
        bool inIdleLoop = (currStateInfo.IsName(m_idleName) && currStateInfo.normalizedTime >= 1f);

        // do we loop the correct number of times before resetting to a new pose?
        if(inIdleLoop && currStateInfo.normalizedTime > m_numIdleLoops)
        {
            // normalizedTime counts completed loops plus the current fraction. With 3 loops drawn,
            // the pose switches once the idle passes 3.0, partway into its fourth play.
            PlayInactiveIdle();
            m_numIdleLoops = Random.Range(m_minIdleLoops, m_maxIdleLoops);
        }

        // detect the first frame that the idle state is being played:
        if(!m_prevFrameStateInfo.IsName(m_idleName) && currStateInfo.IsName(m_idleName))
        {
            // Comparing with last frame's state catches the return to idle just once, turning the
            // trails off after the alternate pose ends.
            ActivateWeaponTrails(false);
        }
        m_prevFrameStateInfo = currStateInfo;
    }

    private void PlayInactiveIdle()
    {
        // Play jumps straight to the state on every animator, without blending.
        PlayAnimation(m_inactiveIdleName);

        ActivateWeaponTrails(true);

        if(m_inactiveIdleEffectTimeline)
        {
            m_inactiveIdleEffectTimeline.Activate();
        }
    }

    private void PlayAnimation(string stateName)
    {
        for(int i = 0, n = m_animators.Length; i < n; ++i)
        {
            m_animators[i].Play(stateName);
        }
    }

    private void CrossFadeAnimation(string stateName, float crossfade = 0.15f)
    {
        for(int i = 0, n = m_animators.Length; i < n; ++i)
        {
            // Using the same state and blend time on every animator keeps them in step. The
            // default blend is 0.15.
            m_animators[i].CrossFade(stateName, crossfade);
        }
    }

    private void SetTrigger(string triggerName)
    {
        for(int i = 0, n = m_animators.Length; i < n; ++i)
        {
            m_animators[i].SetTrigger(triggerName);
        }
    }

    private void ActivateWeaponTrails(bool value)
    {
        // An empty trail array makes this do nothing.
        for(int i = 0, n = m_weaponTrails.Length; i < n; ++i)
        {
            if( value )
            {
                m_weaponTrails[i].Activate();
            }
            else
            {
                m_weaponTrails[i].Deactivate();
            }
        }
    }

    private void OnAnimationEvent(string value)
    {

    }
}
