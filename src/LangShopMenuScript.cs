/*
 * Fills the shop menu's labels from the per-language arrays and clears the message line, which
 * SetMessageText can later set to any string.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangShopMenuScript : MonoBehaviour
{
    public Text mainTitle;

    public Text shop;
    public Text restore;
    public Text messageText;
    public Text returnT;

    public void SetText()
    {
        mainTitle.text = TalkigsScript.GameMenuOptionsString[GameControllerScript._currentLang];
        string shopS = string.Empty;
        // The shop label gets the shop name with a purchased marker only when ads are disabled;
        // otherwise it stays an empty string.
        if (GameControllerScript._IsAdsDisabled)
        {
            shopS = TalkigsScript.GameShopString[GameControllerScript._currentLang] + " (" + TalkigsScript.GamePurchasedString[GameControllerScript._currentLang] + ")";
        }

        shop.text = shopS;
        restore.text = TalkigsScript.GameRestorePurchasesString[GameControllerScript._currentLang];
        returnT.text = TalkigsScript.ReturnString[GameControllerScript._currentLang];
        messageText.text = string.Empty;
    }

    public void SetMessageText(string strMessage)
    {
        messageText.text = strMessage;
    }
}
