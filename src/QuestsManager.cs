using System.Xml;

/// <summary>
/// The quests of the "quests" table: each counts kills of its target enemy type up to its count.
/// </summary>
public class QuestsManager {
	public static readonly QuestsManager getI = new QuestsManager();

	public void enemyKilled(BaseEnemy enemy) {
		foreach (XmlElement quest in DbManager.instance.storage.DocumentElement["quests"].ChildNodes) {
			int progress = int.Parse(quest.GetAttribute("progress"));
			if (quest.GetAttribute("target") == enemy.enemyType && progress < int.Parse(quest.GetAttribute("count")))
				quest.SetAttribute("progress", (progress + 1).ToString());
		}
		DbManager.instance.flush(true);
	}
}
