/*
 * A code redemption form. Several fixed-length input fields together make one code, and filling a
 * field moves focus to the next. Redeem is enabled only when every field is exactly full. Pressing
 * it joins the fields and posts them with the app id and a device id, then shows either the
 * matched error message or the unlock code from the decoded JSON reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RedeemCodePanel : MonoBehaviour
{
    private const string POST_URL = "http://www.codes.example/code_redemption_api.php";
    private const string APP_ID   = "YOUR_APP_ID";

    public UIButton m_backButton;
    public UIButton m_redeemButton;
    public UILabel m_codeLabel;
    public List<UIInput> m_inputFields;
    public UILabel m_responseLabel;
    private string m_deviceId;

    private const string ERROR_403 = "403 Forbidden";
    private const string ERROR_400 = "400 Bad Request";

    void Awake()
    {
        EventDelegate.Add(m_backButton.onClick, OnBackButtonPressed);
        EventDelegate.Add(m_redeemButton.onClick, OnRedeemButtonPressed);
        // A new id is drawn for each instance; the integer Range gives 0 to 49999.
        m_deviceId = "TestID_" + UnityEngine.Random.Range(0, 50000);
        for(int i = 0, n = m_inputFields.Count; i < n; ++i)
        {
            //this is the classic way to deal with closures not having a value at the correct time
            int fieldIndex = i;
            EventDelegate.Add(m_inputFields[i].onChange, delegate() { OnInputFieldChanged(fieldIndex); });

            m_inputFields[i].label.text = string.Empty;
        }

        // Starts disabled while the fields are empty, unless a field's characterLimit is 0, since
        // an empty text length of 0 then matches.
        m_redeemButton.isEnabled = IsValidCodeFormat();
    }

    void OnInputFieldChanged(int fieldIndex)
    {
        Debug.Log("OnInputFieldChanged::" + fieldIndex);
        // With a limit of 4, typing the fourth character selects the next field; the last field
        // never advances.
        if(fieldIndex < m_inputFields.Count - 1 && m_inputFields[fieldIndex].label.text.Length == m_inputFields[fieldIndex].characterLimit)
        {
            UICamera.selectedObject = m_inputFields[fieldIndex + 1].gameObject;
        }

        m_redeemButton.isEnabled = IsValidCodeFormat();
    }

    private bool IsValidCodeFormat()
    {
        // Every field must be exactly at its limit, neither shorter nor longer, and an empty field
        // list counts as valid.
        for (int i = 0, n = m_inputFields.Count; i < n; ++i)
        {
            if (m_inputFields[i].label.text.Length != m_inputFields[i].characterLimit)
            {
                return false;
            }
        }
        return true;
    }

    void OnEnable()
    {
        // Clears the previous result each time the panel is shown.
        m_responseLabel.text = string.Empty;
    }

    void OnBackButtonPressed()
    {
        PanelManager.Instance.SwitchPanel(gameObject, "OptionsPanel");
        SfxLibrary.Instance.OnUiBack();
    }

    void OnRedeemButtonPressed()
    {
        string code = string.Empty;
        for(int i = 0, n = m_inputFields.Count; i < n; ++i)
        {
            // Fields are joined in list order with no separator, so "ABCD" and "EFGH" become
            // "ABCDEFGH".
            code += m_inputFields[i].label.text;
        }
        StartCoroutine(RedeemCode(code));
        SfxLibrary.Instance.OnUiConfirm();
    }

    IEnumerator RedeemCode(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("rw_app_id", RedeemCodePanel.APP_ID);
        form.AddField("code", code);
        form.AddField("device_id", m_deviceId);
        
        // Passing a WWWForm makes this a POST request.
        WWW response = new WWW(RedeemCodePanel.POST_URL, form);
        yield return response;
        if (response.error != null)
        {
            // Errors are told apart by status text; any other error is only logged, and the label
            // keeps its cleared or previous text.
            if (response.error.Contains(RedeemCodePanel.ERROR_400))
            {
                m_responseLabel.text = "Invalid code";
                SfxLibrary.Instance.OnUiDeny();
            }
            else if (response.error.Contains(RedeemCodePanel.ERROR_403))
            {
                m_responseLabel.text = "Code has already been redeemed";
                SfxLibrary.Instance.OnUiDeny();
            }
            Debug.Log(response.error);
        }
        else
        {
            Debug.Log(response.text);
            // If there is no error then this block will execute
            Hashtable responseTable = (Hashtable)MiniJSON.jsonDecode(response.text);
            HandleUnlockCode(responseTable["unlock_code"].ToString());
            SfxLibrary.Instance.OnUiUnlockUpgrade();
        }
    }

    void HandleUnlockCode(string unlockCode)
    {
        m_responseLabel.text = unlockCode;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonPressed();
        }
    }
}
