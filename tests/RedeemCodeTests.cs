/*
 * Types codes into the redeem panel and reads the response label after each press of the redeem
 * button. The same listed code gives an unlock the first time and an already-redeemed message the
 * second time. Changing its last field gives an invalid-code message.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A code typed into the redeem panel is checked by the code server.</summary>
public class RedeemCodeTests : PlayerTest
{
    static string Response() { return Panel("RedeemCodePanel").GetComponent<RedeemCodePanel>().m_responseLabel.text; }

    [Fact]
    public void AListedCodeUnlocksOnceAndAnUnlistedOneIsInvalid()
    {
        BootAsSeer();
        Play("click settingsButton", "click redeemCodeButton");
        RedeemCodePanel panel = Panel("RedeemCodePanel").GetComponent<RedeemCodePanel>();
        Assert.False(panel.m_redeemButton.isEnabled);
        Play("click inputFields0", "type SHIELDS000");
        Assert.False(panel.m_redeemButton.isEnabled);
        Play("type 25");
        // Typing runs across the fields four characters at a time, and the button turns on only
        // once all three fields are full: ten characters leave it off and twelve turn it on.
        Assert.Equal(new List<string> { "SHIE", "LDS0", "0025" }, panel.m_inputFields.ConvertAll(i => i.label.text));
        Assert.True(panel.m_redeemButton.isEnabled);

        Play("click redeemButton");
        Assert.Equal("UNLOCK-25-SHIELDS", Response());
        Play("click redeemButton");
        Assert.Equal("Code has already been redeemed", Response());

        // Clearing only the third field keeps the first two, so only the last four characters
        // change.
        panel.m_inputFields[2].value = "";
        Play("click inputFields2", "type 0026", "click redeemButton");
        Assert.Equal("Invalid code", Response());
        Play("click backButton");
        Assert.True(Shown("OptionsPanel"));
        NoErrors();
    }
}
