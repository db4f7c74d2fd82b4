/*
 * Lets the player pick a difficulty: a level button stores its factor through SavesManager and
 * raises onYes_evnt, while back raises onNo_evnt. The menu leaves closing to its listeners.
 */
using UnityEngine;

public class UI_PC_DifficultyLevelMenu : MonoBehaviour
{
    public event System.Action<UI_PC_DifficultyLevelMenu> onYes_evnt;
    public event System.Action<UI_PC_DifficultyLevelMenu> onNo_evnt;

    /// <summary>
    /// levelButtons and levelKoeffs are parallel arrays: a button sets its difficulty factor.
    /// </summary>
    public tk2dUIItem[] levelButtons;
    public float[] levelKoeffs;
    public tk2dUIItem backButton;

    void Start()
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].OnUpUIItem += onLevelButtonClicked;
        }
        backButton.OnUp += onBackButtonClicked;
    }

    void onLevelButtonClicked(tk2dUIItem levelButton)
    {
        // IndexOf finds the pressed button's position, and the factor at that index is stored. The
        // third button stores levelKoeffs[2], for example.
        SavesManager.getI.currentDifficultyKoeff = levelKoeffs[System.Array.IndexOf(levelButtons, levelButton)];
        if (onYes_evnt != null)
            onYes_evnt(this);
    }

    void onBackButtonClicked()
    {
        if (onNo_evnt != null)
            onNo_evnt(this);
    }
}
