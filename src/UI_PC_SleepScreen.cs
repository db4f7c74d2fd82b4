/*
 * When enabled, asks EventsManager for an event and shows its text, red when the event is bad and
 * green otherwise; the first mouse click or key press applies the event, posts "uiHideSleepScreen"
 * and destroys the parent object.
 */
using UnityEngine;

public class UI_PC_SleepScreen : MonoBehaviour
{
    public tk2dTextMesh eventText;

    void OnEnable()
    {
        EventsManager.getI.requestEvent();
        eventText.text = EventsManager.getI.currentEventText;
        if (EventsManager.getI.isBad)
            eventText.color = new Color(223f/255f, 64f/255f, 64f/255f);
        else
            eventText.color = new Color(120f/255f, 195f/255f, 120f/255f);
        eventText.Commit();
    }

    private void hide()
    {
        EventsManager.getI.doEvent();

        NotificationCenter.getI.postNotification("uiHideSleepScreen", this);

        Destroy(transform.parent.gameObject);
    }



    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.anyKeyDown)
            hide();
    }
}
