using System.Xml;

/// <summary>
/// The saved game as a whole: its version, a new game and the difficulty factor, which is kept on
/// the database root.
/// </summary>
public class SavesManager {
	public static readonly SavesManager getI = new SavesManager();

	public float currentDifficultyKoeff {
		get {
			string koeff = DbManager.instance.storage.DocumentElement.GetAttribute("difficulty_koeff");
			return koeff == string.Empty ? 1f : float.Parse(koeff);
		}
		set {
			DbManager.instance.storage.DocumentElement.SetAttribute("difficulty_koeff", value.ToString());
		}
	}

	/// <summary>
	/// A stored database of another version than the shipped one is replaced by the shipped one.
	/// </summary>
	public void checkDbVersion() {
		XmlDocument shipped = DbManager.loadShipped();
		if (DbManager.instance.storage.DocumentElement.GetAttribute("version") != shipped.DocumentElement.GetAttribute("version"))
			DbManager.instance.loadWithOutsideSaves(shipped.OuterXml);
	}

	/// <summary>
	/// Every table goes back to the shipped one but achievements; the root, with the difficulty,
	/// stays.
	/// </summary>
	public void beginNewGame() {
		XmlElement root = DbManager.instance.storage.DocumentElement;
		foreach (XmlElement table in DbManager.loadShipped().DocumentElement.ChildNodes) {
			if (table.Name != "achievements")
				root.ReplaceChild(root.OwnerDocument.ImportNode(table, true), root[table.Name]);
		}
		DbManager.instance.flush(true);
	}
}
