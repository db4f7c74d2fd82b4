/*
 * Shows which ending was reached, read from one character of the cutscene name. It also offers
 * Twitter and Facebook share links carrying the header text, and a button that returns to the main
 * menu.
 */
using UnityEngine;

public class UI_TweetAboutEnding : MonoBehaviour
{
    public tk2dUIItem twitterButton;
    public tk2dUIItem facebookButton;
    public tk2dUIItem mainMenuBtn;
    public tk2dTextMesh header;

    private int numOfCurrentEnding;

    void Start()
    {
        mainMenuBtn.OnUp += onMainMenuBtnPressed;
        twitterButton.OnUp += onTwitterButtonPressed;
        facebookButton.OnUp += onFacebookButtonPressed;
        // Only the character at index 4 is parsed; for a name such as "end_3" that gives 3, and
        // the header reads the localized "ending 3 of 4".
        numOfCurrentEnding = System.Convert.ToInt32(CutscenesManager.getI.cutsceneForShow.Substring(4, 1));
        header.text = LanguageManager.Instance.GetTextValue("ending") + " " + numOfCurrentEnding + " " + LanguageManager.Instance.GetTextValue("of") + " " + 4; 
        header.Commit();
    }

    void onTwitterButtonPressed()
    {
        // Escaping keeps spaces and non-ASCII letters intact in the query string.
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(header.text));
    }

    void onFacebookButtonPressed()
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?quote=" + System.Uri.EscapeDataString(header.text));
    }

    void onMainMenuBtnPressed()
    {
        // Вернемся в главное меню        
        Application.LoadLevelAsync("load_main_menu_scene");
    }
}
