/*
 * Settings dialog: its sliders show and save the sounds and music levels from SettingsManager.
 * Every change posts "updateSoundManager" through NotificationCenter. close raises onClose_evnt
 * for the owner.
 */
using UnityEngine;

public class UI_PC_PrefsMenu : MonoBehaviour
{
    public event System.Action<UI_PC_PrefsMenu> onClose_evnt;

    public tk2dUIScrollbar soundsSlider;
    public tk2dUIScrollbar musicSlider;
    public tk2dUIItem closeButton;

    void Start()
    {
        // The sliders take the saved levels before they are listened to, so opening changes nothing.
        soundsSlider.Value = SettingsManager.getI.soundsLevel / 100f;
        musicSlider.Value = SettingsManager.getI.musicLevel / 100f;
        soundsSlider.OnScroll += onSoundsSliderScroll;
        musicSlider.OnScroll += onMusicSliderScroll;
        closeButton.OnUp += onCloseButtonClicked;
    }

    void onSoundsSliderScroll(tk2dUIScrollbar slider)
    {
        // The slider runs from 0 to 1 and the level from 0 to 100. Convert.ToInt32 rounds rather
        // than truncates, so 0.456 is saved as 46.
        SettingsManager.getI.soundsLevel = System.Convert.ToInt32(slider.Value * 100);
        NotificationCenter.getI.postNotification("updateSoundManager", this);
    }

    void onMusicSliderScroll(tk2dUIScrollbar slider)
    {
        SettingsManager.getI.musicLevel = System.Convert.ToInt32(slider.Value * 100);
        NotificationCenter.getI.postNotification("updateSoundManager", this);
    }

    void onCloseButtonClicked()
    {
        if (onClose_evnt != null)
            onClose_evnt(this);
    }
}
