/*
 * Fills the language menu's title, return label and the labels of the three language choices from
 * the per-language string arrays, each shown in the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangSelectMenuScript : MonoBehaviour
{
    public Text mainTitle;

    public Text langEng;
    public Text langRus;
    public Text langEsp;
    public Text returnT;

    public void SetText()
    {
        mainTitle.text = TalkigsScript.GameLanguageString[GameControllerScript._currentLang];

        langEng.text = TalkigsScript.GameLanguageEngString[GameControllerScript._currentLang];
        langRus.text = TalkigsScript.GameLanguageRusString[GameControllerScript._currentLang];
        langEsp.text = TalkigsScript.GameLanguageEspString[GameControllerScript._currentLang];
        returnT.text = TalkigsScript.ReturnString[GameControllerScript._currentLang];

    }


}
