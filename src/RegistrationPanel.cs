/*
 * A two-page registration form. On enable the fields are cleared and page 0 is shown. Next appears
 * only when first name, last name and email are all non-empty. Pressing it moves to page 1 and
 * builds one comma-separated record of all five fields, passed to WriteToFile under a main and a
 * backup file name. Quit returns to the initial hero select panel.
 */
using UnityEngine;

public class RegistrationPanel : MonoBehaviour
{
    [SerializeField]
    private UILabel m_firstName = null;

    [SerializeField]
    private UILabel m_lastName = null;

    [SerializeField]
    private UILabel m_email = null;

    [SerializeField]
    private UILabel m_gender = null;

    [SerializeField]
    private UILabel m_age = null;

    [SerializeField]
    private UIButton m_nextButton = null;

    int m_pageIndex = 0;

    [SerializeField]
    private UIWidget [] m_pages = null;

    [SerializeField]
    private UIButton m_quitButton = null;

    void Awake()
    {
        EventDelegate.Add(m_nextButton.onClick, OnNextButtonPressed);
        EventDelegate.Add(m_quitButton.onClick, OnQuitButtonPressed);
    }

    void OnEnable()
    {
        ResetForms();
        SetPage(0);
    }
    void OnDisable()
    {
    }

    private void SetPage(int page)
    {
        // Exactly one page is active afterwards; an index outside the array hides every page.
        m_pageIndex = page;
        for(int i = 0, n = m_pages.Length; i < n; ++i)
        {
            m_pages[i].gameObject.SetActive(i == m_pageIndex);
        }
    }
    void ResetForms()
    {
        m_firstName.text = string.Empty;
        // The three name and email labels must each carry a UIInput, or GetComponent returns null
        // and this line throws; gender and age clear only their label text.
        m_firstName.GetComponent<UIInput>().value = string.Empty;

        m_lastName.text = string.Empty;
        m_lastName.GetComponent<UIInput>().value = string.Empty;

        m_email.text = string.Empty;
        m_email.GetComponent<UIInput>().value = string.Empty;
        
        m_gender.text = string.Empty;
        m_age.text = string.Empty;

        //This will deal with the empty string case.
        OnLabelUpdated();
    }

    public void OnLabelUpdated()
    {
        // Gender and age do not affect whether Next is shown.
        bool showButton = m_firstName.text != string.Empty && m_lastName.text != string.Empty && m_email.text != string.Empty;
        m_nextButton.gameObject.SetActive(showButton);
    }

    void OnNextButtonPressed()
    {
        SetPage(1);
        // First name "X", last name "Y", email "z" and empty gender and age give "{X, Y, z, , },".
        string dataString = "{" + m_firstName.text + ", " + m_lastName.text + ", " + m_email.text + ", " + m_gender.text + ", " + m_age.text + "},";
        WriteToFile("RegistrationInfo.txt", dataString);
        WriteToFile("RegistrationInfoBackup.txt", dataString);
    }

    void WriteToFile(string fileName, string line)
    {
    }

    void OnQuitButtonPressed()
    {
        PanelManager.Instance.SwitchPanel(gameObject, "InitialHeroSelectPanel");
    }
}
