using System.Collections;

/// <summary>
/// One row of a database table: its attribute names and values.
/// </summary>
public class DbObject {
	private Hashtable data;

	public DbObject(Hashtable data_in) {
		data = data_in;
	}

	public string getDataValue(string key) {
		return data[key] as string;
	}
}
