/*
 * Turns yes and no button releases into events that carry this menu, so the listener decides what
 * the answer does and whether to hide it.
 */
using UnityEngine;

public class UI_PC_SureMenu : MonoBehaviour
{
    public event System.Action<UI_PC_SureMenu> onYes_evnt;
    public event System.Action<UI_PC_SureMenu> onNo_evnt;

    public tk2dUIItem yesButton;
    public tk2dUIItem noButton;


    void Start()
    {
        yesButton.OnUp += onYesButtonClicked;
        noButton.OnUp += onNoButtonClicked;
    }

    void onYesButtonClicked()
    {
        // With no subscriber the press is ignored.
        if (onYes_evnt!=null)
            onYes_evnt(this);
    }

    void onNoButtonClicked()
    {
        if (onNo_evnt != null)
            onNo_evnt(this);
    }
}
