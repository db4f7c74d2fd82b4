using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The saved game: one XML document whose root carries the version, with an element per table and
/// a child element per row. It starts from db.xml in the persistent data folder, else from the
/// shipped Resources/db.xml.
/// </summary>
public class DbManager : MonoBehaviour {
	private static DbManager _instance;
	public XmlDocument storage;

	public static DbManager instance {
		get {
			if (_instance == null) {
				GameObject holder = new GameObject("DbManager");
				DontDestroyOnLoad(holder);
				_instance = holder.AddComponent<DbManager>();
				if (File.Exists(savePath())) {
					_instance.storage = new XmlDocument();
					_instance.storage.Load(savePath());
				} else {
					_instance.storage = loadShipped();
				}
			}
			return _instance;
		}
	}

	private static string savePath() {
		return Path.Combine(Application.persistentDataPath, "db.xml");
	}

	public static XmlDocument loadShipped() {
		XmlDocument shipped = new XmlDocument();
		shipped.LoadXml((Resources.Load("db") as TextAsset).text);
		return shipped;
	}

	public List<DbObject> fetch(string table) {
		List<DbObject> rows = new List<DbObject>();
		foreach (XmlNode row in storage.DocumentElement[table].ChildNodes)
			rows.Add(new DbObject(Converter.HashtableFromXmlAttributedNode(row)));
		return rows;
	}

	/// <summary>An empty row appended to the table.</summary>
	public XmlElement addRow(string table) {
		return (XmlElement)storage.DocumentElement[table].AppendChild(storage.CreateElement("row"));
	}

	public void flush(bool toDisk) {
		// The file holds exactly OuterXml, the text that cloud saves carry.
		if (toDisk)
			File.WriteAllText(savePath(), storage.OuterXml);
	}

	public void loadWithOutsideSaves(string xml) {
		storage.LoadXml(xml);
		flush(true);
	}
}
