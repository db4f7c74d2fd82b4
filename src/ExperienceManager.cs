using System.Xml;

/// <summary>
/// The hero's experience, kept in the "hero" table.
/// </summary>
public class ExperienceManager {
	public static readonly ExperienceManager getI = new ExperienceManager();

	public void addExperience(int exp) {
		XmlElement hero = (XmlElement)DbManager.instance.storage.DocumentElement["hero"].FirstChild;
		hero.SetAttribute("exp", (int.Parse(hero.GetAttribute("exp")) + exp).ToString());
		DbManager.instance.flush(true);
	}
}
