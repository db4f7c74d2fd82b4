/*
 * Picks the font for the current language at Start and again on every language change. fontNames
 * and fontsData are paired by index.
 */
using UnityEngine;

public class LocalizationMultiTypeText : MonoBehaviour
{
	private tk2dTextMesh textObject;

	public string[] fontNames;
	public tk2dFontData[] fontsData;

	private void Start()
	{
		textObject = GetComponent<tk2dTextMesh>();
		LanguageManager.Instance.OnChangeLanguage += refresh;
		refresh(LanguageManager.Instance);
	}

	private void refresh(LanguageManager lm)
	{
		bool isFontFound = false;
		for(int i=0;i<fontNames.Length;i++) {
			if(fontNames[i] == lm.language) {
				textObject.font = fontsData[i];
				textObject.Commit();
				isFontFound = true;
				break;
			}
		}
		// When no entry in fontNames matches the language, the first font in fontsData is used.
		if(!isFontFound) {
			textObject.font = fontsData[0];
			textObject.Commit();
		}
	}
	
	private void OnDestroy()
	{
		LanguageManager.Instance.OnChangeLanguage -= refresh;
	}
}
