/*
 * Shows an on-screen log on a text mesh, and the C key toggles its visibility. instance returns
 * the scene object named CONSOLE, or creates it from the CONSOLE prefab in Resources at a fixed
 * position.
 */
using UnityEngine;

public class ScreenConsole : MonoBehaviour
{
	MeshRenderer _rend;
	tk2dTextMesh _tMesh;

	void Awake()
	{
		_rend = GetComponent<MeshRenderer>();
		_tMesh = GetComponent<tk2dTextMesh>();
	}

	void Start ()
	{
	
	}

	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.C)) {
			_rend.enabled = !_rend.enabled;
		}
	}

	public void log(object msg) {
		_tMesh.text += msg.ToString() + "\n";
		// Once the text reaches maxChars, all of it is cleared, including the line just added.
		if(_tMesh.text.Length >= _tMesh.maxChars) _tMesh.text = string.Empty;
		_tMesh.Commit();
	}

	public static ScreenConsole instance(){
		ScreenConsole result = null;
		if (GameObject.Find ("CONSOLE") != null) {
			result = GameObject.Find ("CONSOLE").GetComponent<ScreenConsole> ();
		} else {
			Object consolePrefab  = Resources.Load("CONSOLE");
			GameObject consoleObj =  Instantiate(consolePrefab) as GameObject;
			consoleObj.name = "CONSOLE";
			consoleObj.transform.position = new Vector3(0,78,-53);
			result = consoleObj.GetComponent<ScreenConsole>();
		}
		return result;
	}
}
