using System.Xml;
using UnityEngine;

/// <summary>
/// Achievements are recorded in the saved game's "achievements" table and reported through Social
/// while the player is signed in.
/// </summary>
public class AchievementsManager {
	public static readonly AchievementsManager getI = new AchievementsManager();

	public bool isAuthenticated {
		get { return Social.localUser.authenticated; }
	}

	public void authenticate() {
		Social.localUser.Authenticate(delegate (bool success) { });
	}

	public void achievementUnlocked(string achievementId) {
		foreach (DbObject achievement in DbManager.instance.fetch("achievements")) {
			if (achievement.getDataValue("id") == achievementId)
				return;
		}
		DbManager.instance.addRow("achievements").SetAttribute("id", achievementId);
		DbManager.instance.flush(true);
		if (isAuthenticated)
			Social.ReportProgress(achievementId, 100.0, delegate (bool success) { });
	}

	/// <summary>
	/// Saves from before achievements existed get an empty table.
	/// </summary>
	public void checkIfUserHasAchievementsInDB() {
		XmlElement root = DbManager.instance.storage.DocumentElement;
		if (root["achievements"] == null) {
			root.AppendChild(root.OwnerDocument.CreateElement("achievements"));
			DbManager.instance.flush(true);
		}
	}

	public void syncWithDb() {
		foreach (DbObject achievement in DbManager.instance.fetch("achievements"))
			Social.ReportProgress(achievement.getDataValue("id"), 100.0, delegate (bool success) { });
	}

	public void showDefaultManager() {
		Social.ShowAchievementsUI();
	}
}
