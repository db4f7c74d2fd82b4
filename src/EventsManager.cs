using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The night's events, from the "events" table: each adds its value to one stat of the hero.
/// </summary>
public class EventsManager {
	public static readonly EventsManager getI = new EventsManager();

	public string currentEventText;
	public bool isBad;
	private DbObject currentEvent;

	public void requestEvent() {
		List<DbObject> events = DbManager.instance.fetch("events");
		currentEvent = events[Random.Range(0, events.Count)];
		currentEventText = LanguageManager.Instance.GetTextValue(currentEvent.getDataValue("text"));
		isBad = currentEvent.getDataValue("is_bad") == "1";
	}

	public void doEvent() {
		XmlElement hero = (XmlElement)DbManager.instance.storage.DocumentElement["hero"].FirstChild;
		string stat = currentEvent.getDataValue("stat");
		hero.SetAttribute(stat, (int.Parse(hero.GetAttribute(stat)) + int.Parse(currentEvent.getDataValue("value"))).ToString());
		DbManager.instance.flush(true);
	}
}
