/*
 * Runs the main menu: Awake authenticates achievements, checks the save database and applies the
 * saved language, and Start wires the buttons and shows Continue only when saved room objects
 * exist. A new game passes through a confirm panel (only if a save exists), then difficulty and
 * mods panels, all children of the shared submenu container that is switched on and off with them.
 * Choosing a mod starts a new save and loads the cutscene scene once a loading overlay turns
 * black. Continue waits for the overlay to finish showing and then loads the house scene
 * asynchronously. Update hides the crosspromoter while a submenu is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_PC_MainMenu : MonoBehaviour 
{
    // кнопки
    public tk2dUIItem newGameButton;
    public tk2dUIItem continueButton;
    public tk2dUIItem settingsButton;
    public tk2dUIItem cutscenesButton;
    public tk2dUIItem creditsButton;

    public GameObject preloadOverlay;
    public tk2dUIItem achievementsButton;
    public tk2dUIItem cloudButton;

    public GameObject submenu;

    public CustomURLButton vk;

    public GameObject crosspromoter;

    /// <summary>
    /// Set by loadScene and polled there until the load finishes; sceneName must be assigned before
    /// that coroutine starts.
    /// </summary>
    AsyncOperation asyncLoad;
    string sceneName;
    tk2dTextMesh loadingText;

    /// <summary>
    /// Chooses which overlay callback does the work: true for the new-game path, false for
    /// Continue.
    /// </summary>
    bool isNewGame;
    /// <summary>
    /// Set by checkForContinue; a true value makes New Game ask for confirmation before wiping
    /// progress.
    /// </summary>
    bool isCanContinue;

    /// <summary>
    /// Records what the shared confirm panel is asking, so onYesSureMenu knows what "yes" means;
    /// only "new_game" has a case, and any other value makes yes do nothing.
    /// </summary>
    string sureState;

    static Dictionary<string, int> ng;


    void Awake()
    {
        AchievementsManager.getI.authenticate();
        SavesManager.getI.checkDbVersion();
        // checkLang reapplies the saved language, so the handler also runs for the start-up state.
        LanguageManager.Instance.OnChangeLanguage += onLanguageChanged;
        checkLang();
        PerksManager.getI.dontAddNewPerks();
        AchievementsManager.getI.checkIfUserHasAchievementsInDB();

    }
    void checkLang()
    {
        LanguageManager.Instance.ChangeLanguage(SettingsManager.getI.lang);
    }
	void Start () 
    {
        AnalyticsManager.getInstance();
        EnemiesManager.getI.currentGameplaySpeed = 1f;

        DbManager.instance.flush(Application.isPlaying);
        
        // назначить колбэки
        creditsButton.OnUp += toCredits;
        newGameButton.OnUp += onNewGameButtonClicked;
        continueButton.OnUp += onContinueButtonClicked;
        achievementsButton.OnUp += toAchievementsUI;
        cloudButton.OnUp += onCloudButton;


        // The cutscenes button is optional in the scene, so it is wired only when assigned.
        if (cutscenesButton != null)
            cutscenesButton.OnUp += onCutscenesButtonClicked;

        checkForContinue();


        settingsButton.OnUp += showSettingsMenu;

        // The confirm panel is subscribed once for the menu's lifetime, unlike the difficulty,
        // mods, settings and cloud panels, which are subscribed on each opening and unsubscribed
        // on closing.
        submenu.transform.FindChild("sure_menu").GetComponent<UI_PC_SureMenu>().onNo_evnt += onNoSureMenu;
        submenu.transform.FindChild("sure_menu").GetComponent<UI_PC_SureMenu>().onYes_evnt += onYesSureMenu;
    }

    void onLanguageChanged(LanguageManager languageManager)
    {
        // The VK link is visible only while the language is "ru"; the null checks cover a scene
        // without the link.
        if (vk != null && languageManager!=null)
            vk.gameObject.SetActive(languageManager.language == "ru");
    }

    void checkForContinue()
    {
        // Any saved row in room_objects counts as a game that can be continued.
        if (DbManager.instance.fetch("room_objects").Count != 0)
        {
            isCanContinue = true;
            continueButton.gameObject.SetActive(true);
        }
        else
        { 
            isCanContinue = false;
            continueButton.gameObject.SetActive(false);
        }
    }

#region СОБЫТИЯ МЕНЮ

    void onNewGameButtonClicked()
    {
        if (isCanContinue)
        {
            showSureNewGameMenu();
        }
        else
        {
            askDifficultLevel();
        }
    }

    void showSureNewGameMenu()
    {
        submenu.SetActive(true);

        submenu.transform.FindChild("sure_menu").gameObject.SetActive(true);
        sureState = "new_game";

        submenu.transform.FindChild("sure_menu").FindChild("header").GetComponent<LocalizationText>().changeText("sure_new_game");
        
    }

    void onNoSureMenu(UI_PC_SureMenu sureMenu)
    {
        submenu.transform.FindChild("sure_menu").gameObject.SetActive(false);
        submenu.gameObject.SetActive(false);

    }

    void onYesSureMenu(UI_PC_SureMenu sureMenu)
    {
        switch (sureState)
        {
            case "new_game":
                askDifficultLevel(sureMenu);
                break;
        }
    }

    /// <summary>
    /// Reached with a confirm panel after "yes", or with null straight from New Game. Every call
    /// adds one handler pair, and both exits (chosen or closed) remove that pair, so handlers don't
    /// pile up across repeated openings.
    /// </summary>
    void askDifficultLevel(UI_PC_SureMenu sureMenu = null)
    {
        if (sureMenu != null)
            sureMenu.gameObject.SetActive(false);
        
        submenu.SetActive(true);
        submenu.transform.FindChild("hard_level_menu").gameObject.SetActive(true);
        submenu.transform.FindChild("hard_level_menu").GetComponent<UI_PC_DifficultyLevelMenu>().onYes_evnt += difficultyLevelChoosed;
        submenu.transform.FindChild("hard_level_menu").GetComponent<UI_PC_DifficultyLevelMenu>().onNo_evnt += difficultyMenuClosed;
    }

    void difficultyMenuClosed(UI_PC_DifficultyLevelMenu menu)
    {
        menu.gameObject.SetActive(false);
        menu.onYes_evnt-=difficultyLevelChoosed;
        menu.onNo_evnt-=difficultyMenuClosed;
        
        // The confirm panel is hidden as well, because this menu may have been reached through it.
        submenu.transform.FindChild("sure_menu").gameObject.SetActive(false);
        submenu.gameObject.SetActive(false);
    }

    void difficultyLevelChoosed(UI_PC_DifficultyLevelMenu menu)
    {
        menu.onYes_evnt -= difficultyLevelChoosed;
        menu.onNo_evnt -= difficultyMenuClosed;
        // The container is switched off here, but askMods switches it back on with the mods panel
        // and deactivates the difficulty panel.
        submenu.gameObject.SetActive(false);
        askMods(menu);

    }

    void askMods(UI_PC_DifficultyLevelMenu menu)
    {
        if (menu!=null)
            menu.gameObject.SetActive(false);

        submenu.SetActive(true);
        submenu.transform.FindChild("mods").gameObject.SetActive(true);
        submenu.transform.FindChild("mods").GetComponent<UI_PC_ModsMenu>().onYes_evnt += modeChoosed;
        submenu.transform.FindChild("mods").GetComponent<UI_PC_ModsMenu>().onNo_evnt += modeMenuClosed;

    }

    void modeChoosed(UI_PC_ModsMenu menu)
    {
        menu.onYes_evnt -= modeChoosed;
        menu.onNo_evnt -= modeMenuClosed;
        submenu.gameObject.SetActive(false);

        newGame();

    }

    /// <summary>
    /// Back from mods returns to the difficulty choice, not the main menu; askDifficultLevel
    /// subscribes its handlers again.
    /// </summary>
    void modeMenuClosed(UI_PC_ModsMenu menu)
    {
        menu.gameObject.SetActive(false);
        menu.onYes_evnt -= modeChoosed;
        menu.onNo_evnt -= modeMenuClosed;

        submenu.transform.FindChild("sure_menu").gameObject.SetActive(false);
        submenu.gameObject.SetActive(false);

        askDifficultLevel();
    }

    void newGame()
    {
        // The flag is stored in PlayerPrefs as the string "False", not as a bool.
        PlayerPrefs.SetString("doctor_wear_taked", "False");
        
        // Only Continue, New Game and Settings are hidden; the other buttons stay active during
        // the transition.
        hideAllButtons();
        isNewGame = true;
        SavesManager.getI.beginNewGame();
        UI_PreloadOverlay overlay = UI_PreloadOverlay.add(UI_PreloadOverlayTypes.LOADING);
        // A new game waits only for the overlay to turn black and then switches to the cutscene
        // scene.
        overlay.onBlackShowed_evnt += overlayBlackShowed;
    }

    void onContinueButtonClicked()
    {
        isNewGame = false;
        UI_PreloadOverlay overlay = UI_PreloadOverlay.add(UI_PreloadOverlayTypes.LOADING);
        // Continue waits until the overlay has fully shown, then overlayShowed loads the house
        // scene.
        overlay.onShowed_evnt += overlayShowed;
    }

    void onFloorGenerated(int numOfGeneratedFloors)
    {
        loadingText.text = LanguageManager.Instance.GetTextValue("Random generation") + ": " + numOfGeneratedFloors.ToString() + "%";
        loadingText.Commit();
    }
    
    void onAllDataGenerated(RandomDataGenerator dataGenerator)
    {
        RandomDataGenerator.instance.onFloorGenerated_evnt -= onFloorGenerated;
        RandomDataGenerator.instance.onAllGenerated_evnt -= onAllDataGenerated;

        loadGameplayScene();
    }

    void overlayBlackShowed(UI_PreloadOverlay overlay)
    {
        overlay.onBlackShowed_evnt -= overlayBlackShowed;
        if (isNewGame)
        {
            overlay.onShowed_evnt -= overlayShowed;

            // The overlay's coroutines stop and the cutscenes manager is set up before the
            // cutscene loading scene starts, so that scene can read which cutscene to show.
            overlay.StopAllCoroutines();

            CutscenesManager.getI.setCurrentCutscene("end_1");
            CutscenesManager.getI.cutsceneForShow = "start_1";
            CutscenesManager.getI.isShowcaseMode = false;
            CutscenesManager.getI.isEnd = false;
            Application.LoadLevelAsync("load_cutscenes_showcase_scene");
        }
    }

    void overlayShowed(UI_PreloadOverlay overlay)
    {
        overlay.onShowed_evnt -= overlayShowed;

        // The text is found by the child path loading/texts/loading_txt; loadGameplayScene writes
        // to it, so the lookup must come first.
        loadingText = overlay.transform.FindChild("loading").FindChild("texts").FindChild("loading_txt").GetComponent<tk2dTextMesh>();
        if (isNewGame)
        {
            loadingText.text = LanguageManager.Instance.GetTextValue("Random generation") + ": 1%";
            loadingText.Commit();
            RandomDataGenerator.instance.generateData(14);
            RandomDataGenerator.instance.onFloorGenerated_evnt +=onFloorGenerated;
            RandomDataGenerator.instance.onAllGenerated_evnt +=onAllDataGenerated;
        }
        else
        {
            loadGameplayScene();
        }
    }

    void loadGameplayScene()
    { 
        loadingText.text = LanguageManager.Instance.GetTextValue("Loading")+"...";
        loadingText.Commit();
        sceneName = "load_house_scene";
        StartCoroutine("loadScene");
    }

    void onCutscenesButtonClicked()
    {
        submenu.transform.FindChild("cutscenes_menu").gameObject.SetActive(true);
        submenu.gameObject.SetActive(true);
        submenu.transform.FindChild("cutscenes_menu").GetComponent<UI_PC_CutscenesMenu>().onBack_evnt += closeCutscenesMenu;
    }

    void closeCutscenesMenu (UI_PC_CutscenesMenu menu)
    {
        menu.onBack_evnt -= closeCutscenesMenu;
        menu.gameObject.SetActive(false);
        // FindChild returned a direct child of submenu, so the parent switched off here is the
        // shared container.
        menu.transform.parent.gameObject.SetActive(false);
    }

    void hideAllButtons()
    {
        continueButton.gameObject.SetActive(false);
        newGameButton.gameObject.SetActive(false);
        settingsButton.gameObject.SetActive(false);
    }

    IEnumerator loadScene()
    {
        asyncLoad = Application.LoadLevelAsync(sceneName);
        asyncLoad.priority = 0;
        // In a Unity coroutine, yielding a plain float just waits one frame, so isDone is polled
        // once per frame.
        while (!asyncLoad.isDone)
        {
            yield return Time.deltaTime;
        }
    }

    void showSettingsMenu()
    {
        submenu.SetActive(true);
        submenu.transform.FindChild("prefs_menu").gameObject.SetActive(true);
        submenu.transform.FindChild("prefs_menu").GetComponent<UI_PC_PrefsMenu>().onClose_evnt += closeSettingsMenu;
    }

    void closeSettingsMenu(UI_PC_PrefsMenu prefsMenu)
    {
        // Unsubscribing keeps the next opening from adding a second handler to the same panel.
        submenu.transform.FindChild("prefs_menu").GetComponent<UI_PC_PrefsMenu>().onClose_evnt -= closeSettingsMenu;
        submenu.transform.FindChild("prefs_menu").gameObject.SetActive(false);
        submenu.SetActive(false);
    }

    void toCredits()
    {
        Application.LoadLevel("Credits");
    }

    void toAchievementsUI()
    {
        AchievementsManager.getI.showDefaultManager();
    }

    void onCloudButton()
    {
        submenu.transform.FindChild("cloud").gameObject.SetActive(true);
        submenu.gameObject.SetActive(true);
        submenu.transform.FindChild("cloud").GetComponent<CloudSyncAgent>().onClose_evnt += closeCloudMenu;
    }

    void closeCloudMenu(CloudSyncAgent agent)
    {
        submenu.transform.FindChild("cloud").GetComponent<CloudSyncAgent>().onClose_evnt -= closeCloudMenu;
        submenu.transform.FindChild("cloud").gameObject.SetActive(false);
        submenu.gameObject.SetActive(false);
    }
#endregion

    void Update()
    {
        // activeInHierarchy is also false when an ancestor is inactive, so the crosspromoter shows
        // whenever the submenu is not actually visible.
        crosspromoter.SetActive(!submenu.activeInHierarchy);
    }
}
