/*
 * Opens customUrl when its tk2d UI item is pressed down, not when it is released.
 */
using UnityEngine;

public class CustomURLButton : MonoBehaviour
{
    public string customUrl;

    private void  Start()
    {
        GetComponent<tk2dUIItem>().OnDown+= gotoUrl;
    }

    private void gotoUrl()
    {        
        Application.OpenURL(customUrl);
    }
}
