/*
 * Fills the pizza yes/no dialog's title and button labels from the per-language string arrays,
 * indexed by the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangPizzaYesNoScript : MonoBehaviour
{
    public Text mainTitle;

    public Text yesT;
    public Text noT;

    public void SetText()
    {
        mainTitle.text = TalkigsScript.PizzaEatAskString[GameControllerScript._currentLang];

        yesT.text = TalkigsScript.YesString[GameControllerScript._currentLang];
        noT.text = TalkigsScript.NoString[GameControllerScript._currentLang];

    }

}
