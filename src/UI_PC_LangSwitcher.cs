/*
 * Shows the current language as a sprite and opens a pop-up of language icons; a click passes the
 * icon's object name to LanguageManager. Closing the pop-up, by a pick or the back button, copies
 * LanguageManager's language into settings and redraws the sprite. Icon names and sprite names
 * must therefore equal the language strings.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class UI_PC_LangSwitcher : MonoBehaviour
{
    public tk2dUIItem[] langIcons;
    public GameObject langMenu;
    public tk2dSprite langImage;
    public tk2dUIItem backBtn;

    void Awake()
    {
        // The saved language is applied before refresh, so the sprite matches it from the first
        // frame.
        LanguageManager.Instance.ChangeLanguage(SettingsManager.getI.lang);
        backBtn.OnUp += closeLangMenu;
        GetComponent<tk2dUIItem>().OnUp += showLangMenu;
        for(int i=0; i<langIcons.Length; i++)
        {
            langIcons[i].OnUpUIItem += onLangIconClick;
        }
        refresh();
    }

    void showLangMenu()
    {
        langMenu.SetActive(true);
        for (int i = 0; i < langIcons.Length; i++)
        {
            langIcons[i].GetComponent<tk2dSprite>().color = Color.white;
        }
        // FindChild searches only direct children of langMenu, so each icon must sit directly
        // under it; all icons are first reset to white, then the current one drops to quarter
        // alpha.
        Transform currLangIcon = langMenu.transform.FindChild(LanguageManager.Instance.language);
        currLangIcon.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.25f);
    }

    void onLangIconClick(tk2dUIItem langBtn)
    {
        LanguageManager.Instance.ChangeLanguage(langBtn.name);
        closeLangMenu();
    }

    void closeLangMenu()
    {
        SettingsManager.getI.lang = LanguageManager.Instance.language;
        langMenu.SetActive(false);
        refresh();
    }

    void refresh()
    {
        langImage.SetSprite(LanguageManager.Instance.language);
    }
}
