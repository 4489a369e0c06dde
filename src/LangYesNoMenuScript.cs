/*
 * Fills the delete-game confirmation dialog's title and yes/no labels from the per-language string
 * arrays, indexed by the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangYesNoMenuScript : MonoBehaviour
{
    public Text mainTitle;

    public Text yesT;
    public Text noT;

    public void SetText()
    {
        mainTitle.text = TalkigsScript.DeleteGameString[GameControllerScript._currentLang];

        yesT.text = TalkigsScript.YesString[GameControllerScript._currentLang];
        noT.text = TalkigsScript.NoString[GameControllerScript._currentLang];

    }

}
