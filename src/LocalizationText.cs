/*
 * Fills the tk2d text mesh with the localized string for localizationKey. It does this at Start,
 * on every language change and when changeText sets a new key.
 */
using UnityEngine;

public class LocalizationText : MonoBehaviour
{	
	private tk2dTextMesh textField;
	public string localizationKey;
	public bool isUppercase = false;

	private void Start()
	{
		this.switchLang(LanguageManager.Instance);
		LanguageManager.Instance.OnChangeLanguage += this.switchLang;
	}

	public void changeText(string targetKey) {
		localizationKey = targetKey;
		switchLang(LanguageManager.Instance);
	}

	private void switchLang(LanguageManager lm)
	{
		textField = this.gameObject.GetComponent<tk2dTextMesh> ();
		// Localized strings hold literal backslash-n sequences, and these are turned into real
		// line breaks here.
		textField.text = LanguageManager.Instance.GetTextValue (localizationKey).Replace ("\\n","\n");

		if (this.isUppercase) textField.text = textField.text.ToUpper();
		textField.Commit ();
	}
	
	private void OnDestroy()
	{
		// Unsubscribes through the scene object named "LanguageManager", and only when that object
		// still exists.
		if(GameObject.Find("LanguageManager") != null)GameObject.Find("LanguageManager").GetComponent<LanguageManager>().OnChangeLanguage -= this.switchLang;
	}
}
