/*
 * At Start, shows a random entry of adviceList after a localized "Advice" label. The entry's text
 * is looked up under the key "Advice: " plus the entry. The upper bound of Next is exclusive, so
 * the index stays in range.
 */
using UnityEngine;
using System;

public class RandomAdvance : MonoBehaviour
{
	public tk2dTextMesh adviceText;
	public string[] adviceList;
	System.Random rnd = new System.Random();
	void Start ()
	{
		string advice = adviceList[rnd.Next(0,adviceList.Length)];
		adviceText.text = LanguageManager.Instance.GetTextValue("Advice")+": " + LanguageManager.Instance.GetTextValue("Advice: "+advice);
		adviceText.Commit();
	}
}
