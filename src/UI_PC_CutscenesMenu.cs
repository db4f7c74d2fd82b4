/*
 * Shows one button per cutscene. Clicking a button stores that button's object name as the
 * cutscene to show, turns on showcase mode and loads the showcase scene. Back only raises
 * onBack_evnt.
 */
using UnityEngine;

public class UI_PC_CutscenesMenu : MonoBehaviour
{
    public event System.Action<UI_PC_CutscenesMenu> onBack_evnt;

    /// <summary>
    /// Each button's GameObject name is the cutscene it shows.
    /// </summary>
    public tk2dUIItem[] cutsceneButtons;
    public tk2dUIItem backButton;

    void Start()
    {
        for (int i = 0; i < cutsceneButtons.Length; i++)
        {
            // OnUpUIItem passes the pressed item, so one handler serves every button.
            cutsceneButtons[i].OnUpUIItem += onCutsceneButtonClicked;
        }
        backButton.OnUp += onBackButtonClicked;
    }

    void onCutsceneButtonClicked(tk2dUIItem cutsceneButton)
    {
        CutscenesManager.getI.cutsceneForShow = cutsceneButton.name;
        CutscenesManager.getI.isShowcaseMode = true;
        Application.LoadLevel("load_cutscenes_showcase_scene");
    }

    void onBackButtonClicked()
    {
        if (onBack_evnt != null)
            onBack_evnt(this);
    }
}
