/*
 * A list entry that opens a Facebook page. On Android only, it grants m_amount through GemTracker
 * once, marks the like in GameState and removes itself from its grid.
 */
using UnityEngine;

public class FacebookLikeListItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_header;
    [SerializeField]
    private UILabel m_amountLabel;
    [SerializeField]
    private UIButton m_button;
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private int m_amount = 1;

    void Awake()
    {
        // The click handler is registered once in Awake, not on each enable.
        EventDelegate.Add(m_button.onClick, OnButtonPressed);
    }

    void OnEnable()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            m_header.text = "Like Us On Facebook";
            m_amountLabel.text = m_amount.ToString("n0") + " Free Shields";
        }
        else
        {
            m_header.text = "Like Us On Facebook";
            m_amountLabel.text = string.Empty;
        }

        // An item already liked is removed whenever it is enabled, except in the editor, where it
        // stays.
        if(!Application.isEditor && GameState.Instance.HasLikedOnFacebook)
        {
            RemoveFromGrid();
        }
    }

    void OnButtonPressed()
    {
        Application.OpenURL("https://www.facebook.com/000000000000000");

        // The reward and the liked flag apply only on Android. Other platforms just open the page
        // and log the event.
        if(Application.platform == RuntimePlatform.Android)
        {
            GameStateUpdater.Instance.StartCoroutine(GameState.Instance.PlayPurchaseSoundEffect());
            GameState.Instance.HasLikedOnFacebook = true;
            GemTracker.Instance.updateGemCount(m_amount, true, 1f);
            RemoveFromGrid();
        }

        F84Flurry.LogEvent("FacebookLike", false);
    }

    void RemoveFromGrid()
    {
        // Unparenting comes before Reposition because Destroy is deferred to the end of the frame,
        // and the grid would otherwise still lay out this item.
        transform.parent = null;
        m_grid.Reposition();
        Destroy(gameObject);
    }
}//ends FacebookLikeListItem
