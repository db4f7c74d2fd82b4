/*
 * Shows a speech bubble for a Talker when "uiTalkingTextShow" is posted and hides it on
 * "uiTalkingTextHide" or after the talker's showTime. The text is typed out one character per
 * frame, and Update keeps the bubble over the character or at a fixed point.
 */
using UnityEngine;
using System.Collections;

public class UI_PC_TalkingText : MonoBehaviour
{
    public GameObject graphix;
    public tk2dTextMesh text;
    public float showTime;
    public EventSounds eventSounds;

    private string currentText;
    private bool isVisibleNow = false;
    private Vector2 specialPosition;
    float dy = 0;

    void Awake()
    {
        NotificationCenter.getI.addCallback("uiTalkingTextShow", talk);
        NotificationCenter.getI.addCallback("uiTalkingTextHide", hide);
    }

    private void talk(Object object_in)
    {
        Talker talker = object_in as Talker;

        currentText = talker.currentText;
        specialPosition = talker.specialPosition;
        // The character's local height at the start of the line is kept, so Update can shift a
        // fixed-position bubble by how far the character later moves.
        dy = Character.getInstance().transform.localPosition.y;

        showTime = talker.showTime;

        text.text = currentText;
        text.Commit();

        show();
        if (talker.isSoundOn)
            playSound();
		
		// Cancelling the pending hide and the typing coroutine lets a new line restart both, so an
		// earlier line's timer cannot close it early.
		CancelInvoke("hide");
		StopAllCoroutines();
		Invoke("hide", showTime);
		StartCoroutine("dynamicTalking");
    }
	
	IEnumerator dynamicTalking()
	{
		text.maxChars = 1;
		text.Commit();
		while (text.maxChars<currentText.Length)
		{
			text.maxChars++;
			text.Commit();		
			// Yielding a float waits one frame whatever its value, so one more character appears
			// each frame.
			yield return Time.deltaTime*10;
		}
	}

    void show()
    {
        positionOnCharacter();
        graphix.SetActive(true);
        isVisibleNow = true;
    }

    void positionOnCharacter()
    {
        Character character = Character.getInstance();
        transform.position = new Vector3(character.transform.position.x, character.transform.position.y + 120, transform.position.z);
    }

    protected virtual void hide()
    {
        graphix.SetActive(false);
        isVisibleNow = false;

    }

    /// <summary>
    /// This overload matches the notification callback signature and just calls the parameterless
    /// hide.
    /// </summary>
    protected virtual void hide(object object_in)
    {
        hide();
    }


    void playSound()
    {
        eventSounds.ReceiveEvent("talking");
    }

    void Update()
    {
        if (isVisibleNow)
        {
            // (-1,-1) means there is no special position, so the bubble follows 120 units above
            // the character. Otherwise it moves with the character's change in height: with dy 100
            // and the character now at 80, dy_delta is 20 and the bubble sits at specialPosition.y
            // + 20.
            if (specialPosition == new Vector2(-1, -1))
            {
                positionOnCharacter();
            }
            else
            {
                float dy_current = Character.getInstance().transform.localPosition.y;
                float dy_delta = dy - dy_current;
                transform.position = new Vector3(specialPosition.x , specialPosition.y + dy_delta, transform.position.z);
            }
        }
    }
}
