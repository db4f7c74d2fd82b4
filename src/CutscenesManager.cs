/// <summary>
/// Which cutscene the cutscenes scene shows, and how.
/// </summary>
public class CutscenesManager {
	public static readonly CutscenesManager getI = new CutscenesManager();

	public string currentCutscene;
	public string cutsceneForShow;
	public bool isShowcaseMode = false;
	public bool isEnd = false;

	public void setCurrentCutscene(string cutsceneName) {
		currentCutscene = cutsceneName;
	}
}
