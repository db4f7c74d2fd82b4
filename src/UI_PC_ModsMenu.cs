using UnityEngine;

public class UI_PC_ModsMenu : MonoBehaviour
{
    /// <summary>
    /// As UI_PC_SureMenu: handlers receive the menu, which never closes on its own.
    /// </summary>
    public event System.Action<UI_PC_ModsMenu> onYes_evnt;
    public event System.Action<UI_PC_ModsMenu> onNo_evnt;

    public tk2dUIItem yesButton;
    public tk2dUIItem noButton;

    void Start()
    {
        yesButton.OnUp += onYesButtonClicked;
        noButton.OnUp += onNoButtonClicked;
    }

    void onYesButtonClicked()
    {
        if (onYes_evnt != null)
            onYes_evnt(this);
    }

    void onNoButtonClicked()
    {
        if (onNo_evnt != null)
            onNo_evnt(this);
    }
}
