/*
 * Fills the main menu's title and its play, options, exit and map labels from the per-language
 * string arrays, using the current language index, which must lie inside every array.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangMainMenuScript : MonoBehaviour
{
    public Text mainTitle;

    public Text playGame;
    public Text options;
    public Text exitGame;
    public Text mapGame;

    public void SetText()
    {
        mainTitle.text = TalkigsScript.GameMenuString[GameControllerScript._currentLang];

        playGame.text = TalkigsScript.PlayGameString[GameControllerScript._currentLang];
        options.text = TalkigsScript.OptionsString[GameControllerScript._currentLang];
        exitGame.text = TalkigsScript.ExitGameString[GameControllerScript._currentLang];
        mapGame.text = TalkigsScript.MapGameString[GameControllerScript._currentLang];

    }


}
