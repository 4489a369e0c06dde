/*
 * Fills the options menu's title and its language, delete-game and return labels from the
 * per-language string arrays, using the current language index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangOptionsMenuScript : MonoBehaviour
{
    public Text mainTitle;

    public Text lang;
    public Text deleteGame;
    public Text returnT;

    public void SetText()
    {
        mainTitle.text = TalkigsScript.GameMenuOptionsString[GameControllerScript._currentLang];

        lang.text = TalkigsScript.LanguageString[GameControllerScript._currentLang];
        deleteGame.text = TalkigsScript.DeleteGameString[GameControllerScript._currentLang];
        returnT.text = TalkigsScript.ReturnString[GameControllerScript._currentLang];

    }
}
