/*
 * Runs a main-menu scene: it shows saved progress, lets the player pick and buy cars and switch
 * music on or off, and moves through the mode and level screens before loading a race scene. Most
 * state lives in PlayerPrefs keys rather than fields. Start reads stars, coins, owned cars and
 * cleared levels once to set icons and locks, while Update redraws the coin text and re-applies
 * the SelectedCar key every frame. Screen changes pair an Animation clip with a delayed step
 * through Invoke or a coroutine, so a panel is switched off only after its exit clip has had time
 * to play. The chosen mode, level and car are written as keys before SceneManager loads Level1 for
 * city levels or Level2 for rural ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Attach to one object in the menu scene and wire every public reference in the Inspector. The
/// arrays are indexed with fixed numbers, so each must be at least as long as the highest index
/// used below.
/// </summary>
public class GuiManager : MonoBehaviour {

    /// <summary>
    /// Set once in Start and again in every Update from the "Coins" key, so a purchase shows on the
    /// next frame without an explicit refresh.
    /// </summary>
    public Text coinText;
    public Text starLabel;
    public Text label;

    public GameObject buyButton;
    public GameObject buyDescription;
    public GameObject characterScreen;
    public GameObject levelScreen;
    public GameObject modeScreen;
    public GameObject LevelScreenRural;
    public GameObject settingScreen;
    public GameObject settingButton;
    public GameObject CharacterButton;
    public GameObject rateButton;
    public GameObject mainMenu;
    /// <summary>
    /// One marker per car, indexed by car number minus one. SelectedCharacter reads indices 0 to 4,
    /// so this needs at least five entries.
    /// </summary>
    public GameObject[] selectedText;
    public GameObject playButton;
    /// <summary>
    /// Each level's star arrays need at least three icons, lit in order 0, 1, 2 by LevelStars.
    /// </summary>
    public GameObject[] level1Stars;
    public GameObject[] level2Stars;
    public GameObject[] level3Stars;
    public GameObject[] level4Stars;
    public GameObject[] level5Stars;
    public GameObject[] level6Stars;
    public GameObject[] level7Stars;
    public GameObject[] level8Stars;
    /// <summary>
    /// Rural icons are lit but never added to starCounter, so rural progress does not count toward
    /// the Level2UnLocked threshold in Start.
    /// </summary>
    public GameObject[] level1StarsRural;
    public GameObject[] level2StarsRural;
    public GameObject[] level3StarsRural;
    public GameObject[] level4StarsRural;
    public GameObject[] level5StarsRural;
    public GameObject[] level6StarsRural;
    public GameObject[] level7StarsRural;
    public GameObject[] level8StarsRural;
    /// <summary>
    /// Clearing city level N hides index N-1. Only keys for levels 1 to 7 are read, so seven
    /// entries are used. LockImageRural follows the same rule with the rural keys.
    /// </summary>
    public GameObject[] lockImagesCity;
    public GameObject[] LockImageRural; 
    public Slider musicSlider;
    public GameObject buyScreen;
    public GameObject errorLabel;
    public GameObject purchaseScreen;


    public GameObject level2LockImage;
    /// <summary>
    /// This is static, so it outlives scene reloads. Nothing reads it, because the selection is
    /// taken from the "SelectedCar" key instead.
    /// </summary>
    private static int selectedCar;
    /// <summary>
    /// Total city stars, built up only by LevelStars. It starts at 0 and is only ever added to, so
    /// a second LevelStars call would double the total.
    /// </summary>
    private int starCounter;
    /// <summary>
    /// Static, so once the slider has been clicked it stays true for the rest of the process and
    /// across scene reloads.
    /// </summary>
    private static bool audioChecker;
    /// <summary>
    /// Music state used by OnClickMusicSlider: 1 means on, 0 means off. Any other value makes a
    /// slider click do nothing.
    /// </summary>
    private int sliderCounter;
    /// <summary>
    /// Index 0 belongs to the "PlayerCar1" key and car 2, index 1 to "PlayerCar2" and car 3, and so
    /// on up to index 3. charcterBuyButton uses the same indexing.
    /// </summary>
    public GameObject[] charcterLockImages;
    public GameObject[] charcterBuyButton;
    
    /// <summary>
    /// This runs before Start has applied the saved sound setting, so the slider still holds its
    /// scene value here. Start then sets sliderCounter from the saved "Sound", so the first slider
    /// click always switches the music.
    /// </summary>
    void Awake()
    {
        if (musicSlider.value == 1 && audioChecker)
        {
            sliderCounter = 1;
        }
        else if (musicSlider.value == 0 && audioChecker)
        {
            sliderCounter = 0;
        }
    }

    void Start ()
    {
        // A missing "Sound" key reads as 0, so on a first run the music starts off and the slider
        // sits at 0.
        if(PlayerPrefs.GetInt("Sound") ==1)
        {
            Camera.main.GetComponent<AudioSource>().enabled = true;
            musicSlider.value = 1;
            sliderCounter = 1;
        }
        else if(PlayerPrefs.GetInt("Sound") == 0)
        {
            Camera.main.GetComponent<AudioSource>().enabled = false;
            musicSlider.value = 0;
            sliderCounter = 0;
        }
        // timeScale is global and keeps whatever value the previous scene left. Resetting it here
        // lets Invoke delays and WaitForSeconds in this menu run at normal speed.
        Time.timeScale = 1;
        // This must run before the star label is set and before the 16-star check, since both read
        // the starCounter it fills.
        LevelStars();
         starLabel.text = "Stars: " + starCounter.ToString();
        //Coins
        coinText.text = "Coins:  " + PlayerPrefs.GetInt("Coins");
        // City stars range from 0 to 24, three per level over eight levels. Five levels at three
        // stars plus one at one star gives exactly 16. Because the key is only ever set to 1 here,
        // the unlock stays even if the count later falls.
        if(starCounter >= 16)
        {
            PlayerPrefs.SetInt("Level2UnLocked",1);
        }
        // Read back from the key rather than from starCounter, so an unlock saved elsewhere or in
        // an earlier session also hides the lock.
        if(PlayerPrefs.GetInt("Level2UnLocked") == 1)
        {
            level2LockImage.SetActive(false);
        }

        //Cars Buy Images
        if(PlayerPrefs.GetInt("PlayerCar1") == 1)
        {
            // Owned cars lose their lock and buy button at start-up. The buy methods do the same
            // at purchase time.
            charcterLockImages[0].SetActive(false);
            charcterBuyButton[0].SetActive(false);
        }
        if(PlayerPrefs.GetInt("PlayerCar2") == 1)
        {
            charcterLockImages[1].SetActive(false);
            charcterBuyButton[1].SetActive(false);
        }
        if(PlayerPrefs.GetInt("PlayerCar3") == 1)
        {
            charcterLockImages[2].SetActive(false);
            charcterBuyButton[2].SetActive(false);
        }
        if(PlayerPrefs.GetInt("PlayerCar4") == 1)
        {
            charcterLockImages[3].SetActive(false);
            charcterBuyButton[3].SetActive(false);
        }
        //Level Unlocked city
        if(PlayerPrefs.GetInt("level1Cleared") ==1)
        {
            // Each cleared level removes one city lock image. Nothing here turns a lock back on,
            // so locks rely on being active in the scene by default.
            lockImagesCity[0].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level2Cleared") ==1)
        {
            lockImagesCity[1].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level3Cleared") == 1)
        {
            lockImagesCity[2].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level4Cleared") == 1)
        {
            lockImagesCity[3].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level5Cleared") ==1)
        {
            lockImagesCity[4].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level6Cleared") ==1)
        {
            lockImagesCity[5].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level7Cleared") ==1)
        {
            lockImagesCity[6].SetActive(false);
        }
        //Level Unlocked Rural
        if(PlayerPrefs.GetInt("level1ClearedRural") ==1)
        {
            // Same pattern as the city locks, using the "...ClearedRural" keys and the
            // LockImageRural array.
            LockImageRural[0].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level2ClearedRural") ==1)
        {
            LockImageRural[1].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level3ClearedRural") ==1)
        {
            LockImageRural[2].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level4ClearedRural") ==1)
        {
            LockImageRural[3].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level5ClearedRural") ==1)
        {
            LockImageRural[4].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level6ClearedRural") ==1)
        {
            LockImageRural[5].SetActive(false);
        }
        if(PlayerPrefs.GetInt("level7ClearedRural") ==1)
        {
            LockImageRural[6].SetActive(false);
        }
    }
	
	/// <summary>
	/// Runs every frame. Re-applying "SelectedCar" here is what writes "CharacterSelected" and
	/// moves the selected marker, even when no click has happened this session.
	/// </summary>
	void Update ()
    {
        //Coins
        coinText.text = "Coins:  " + PlayerPrefs.GetInt("Coins");
        SelectedCharacter(PlayerPrefs.GetInt("SelectedCar"));
    }


    /// <summary>
    /// Opens the city level screen only once a car is selected.
    /// </summary>
    public void OnClickCity()
    {
        Debug.Log(PlayerPrefs.GetInt("CharacterSelected"));
        // "CharacterSelected" is written only by SelectedCharacter, with values 1 to 5. If
        // "SelectedCar" was never set, it reads 0, no switch case matches, "CharacterSelected"
        // stays 0 and the error label opens instead.
        if (PlayerPrefs.GetInt("CharacterSelected") > 0 && PlayerPrefs.GetInt("CharacterSelected") <= 5)
        {
            PlayerPrefs.SetInt("Mode", 1);
            modeScreen.GetComponent<Animation>().Play("ModeScreenOut");
            // Invoke finds the method by its name string, so renaming DelayLevelloadCity needs
            // this string changed too. The 1.5 s delay lets ModeScreenOut play before the level
            // screen appears.
            Invoke("DelayLevelloadCity", 1.5f);
        }
        else
        {
            errorLabel.SetActive(true);
        }
    }

    /// <summary>
    /// Second step of OnClickCity. The mode screen is hidden 1 s later, so it goes at 2.5 s after
    /// the click.
    /// </summary>
    void DelayLevelloadCity()
    {
        levelScreen.SetActive(true);
        levelScreen.GetComponent<Animation>().Play("LevelScreenCity");
        Invoke("CloseEnvirnomentDelay", 1);
    }
    /// <summary>
    /// Unlike OnClickCity, this path does not check that a car is selected.
    /// </summary>
    public void OnClickRural()
    {
        PlayerPrefs.SetInt("Mode", 2);
        modeScreen.GetComponent<Animation>().Play("ModeScreenOut");
        // Timeline from the click: the mode screen slides out at 0 s, the rural level screen shows
        // at 1.5 s, and the mode screen is deactivated at 3.0 s.
        Invoke("DelaylevelLoadRural",1.5f);
    }

    void DelaylevelLoadRural()
    {
        LevelScreenRural.SetActive(true);
        // The rural screen plays the clip named "LevelScreenCity", so both level screens need a
        // clip under that name in their Animation component.
        LevelScreenRural.GetComponent<Animation>().Play("LevelScreenCity");
        Invoke("CloseEnvirnomentDelay", 1.5f);
    }

    //Cities
    
    public void OnClickLevel1()
    {
        // The level number goes to "LevelSelected", and every city level loads the one scene
        // "Level1". LoadSceneAsync switches scenes when loading completes, and the menu stays live
        // until then.
        PlayerPrefs.SetInt("LevelSelected", 1);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }
    public void OnClickLevel2()
    {
        
        PlayerPrefs.SetInt("LevelSelected", 2);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }
    public void OnClickLevel3()
    {
        
        PlayerPrefs.SetInt("LevelSelected", 3);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }
    public void OnClickLevel4()
    {
        
        PlayerPrefs.SetInt("LevelSelected", 4);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }
    public void OnClickLevel5()
    {
        
        PlayerPrefs.SetInt("LevelSelected", 5);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }
    public void OnClickLevel6()
    {
        
        PlayerPrefs.SetInt("LevelSelected", 6);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }
    public void OnClickLevel7()
    {
        
        PlayerPrefs.SetInt("LevelSelected", 7);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }
    public void OnClickLevel8()
    {
        
        PlayerPrefs.SetInt("LevelSelected", 8);
        //Level Loading
        SceneManager.LoadSceneAsync("Level1");
    }

    //Rural
    public void OnClickLevel1Rural()
    {
        // Rural levels reuse "LevelSelected" with the same numbers 1 to 8 but load "Level2". Which
        // set the number refers to follows from the scene, and "Mode" holds 2 from OnClickRural.
        PlayerPrefs.SetInt("LevelSelected", 1);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }
    public void OnClickLevel2Rural()
    {

        PlayerPrefs.SetInt("LevelSelected", 2);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }
    public void OnClickLevel3Rural()
    {

        PlayerPrefs.SetInt("LevelSelected", 3);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }
    public void OnClickLevel4Rural()
    {

        PlayerPrefs.SetInt("LevelSelected", 4);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }
    public void OnClickLevel5Rural()
    {

        PlayerPrefs.SetInt("LevelSelected", 5);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }
    public void OnClickLevel6Rural()
    {

        PlayerPrefs.SetInt("LevelSelected", 6);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }
    public void OnClickLevel7Rural()
    {

        PlayerPrefs.SetInt("LevelSelected", 7);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }
    public void OnClickLevel8Rural()
    {

        PlayerPrefs.SetInt("LevelSelected", 8);
        //Level Loading
        SceneManager.LoadSceneAsync("Level2");
    }

    /// <summary>
    /// The character screen is not deactivated here, only animated out, and the main menu fades
    /// back in at the same moment.
    /// </summary>
    public void OnClickBackCharacterSelection()
    {
        characterScreen.GetComponent<Animation>().Play("CharacterScreenCloseTransition");
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeIn");
        playButton.SetActive(true);
    }

    /// <summary>
    /// Only the first active level screen is animated out. If neither is active, LevelBack still
    /// runs and just reopens the mode screen.
    /// </summary>
    public void OnClickBackLevelSelection()
    {
        if (levelScreen.activeSelf == true)
        {
            levelScreen.GetComponent<Animation>().Play("LevelScreenCityOut");
        }
        else if (LevelScreenRural.activeSelf == true)
        {
            LevelScreenRural.GetComponent<Animation>().Play("LevelScreenCityOut");
        }
        // LevelBack runs after 1 s, once the exit clip has played.
        Invoke("LevelBack", 1.0f);
    }

    /// <summary>
    /// Deactivates both level screens whichever one was open, then slides the mode screen back in.
    /// </summary>
    void LevelBack()
    {
        levelScreen.SetActive(false);
        LevelScreenRural.SetActive(false);
        modeScreen.SetActive(true);
        modeScreen.GetComponent<Animation>().Play("ModeScreenIn");
    }

    /// <summary>
    /// Opens settings and disables the other menu buttons' Button components so they ignore clicks
    /// while settings are open.
    /// </summary>
    public void OnClickSetting()
    {
        settingScreen.SetActive(true);
        // Disabling the Button component rather than the GameObject keeps the button visible but
        // stops it reacting. OnClickCloseSettingScreen turns the same three back on.
        settingButton.GetComponent<Button>().enabled = false;
        rateButton.GetComponent<Button>().enabled = false;
        CharacterButton.GetComponent<Button>().enabled = false;
        settingScreen.GetComponent<Animation>().Play("SettingTransition");
    }
    
	/// <summary>
	/// The main menu is faded out but left active, and the play button is hidden so it cannot be
	/// pressed through the character screen.
	/// </summary>
	public void OnClickCharacterSelection()
    {
        
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeOut");
        characterScreen.SetActive(true);
        playButton.SetActive(false);
        characterScreen.GetComponent<Animation>().Play("CharacterScreenTransition");
    }

    /// <summary>
    /// Two steps: fade the menu now, then swap to the mode screen in PlayDelay 1 s later.
    /// </summary>
    public void OnClickPlayMainMenu()
    {
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeOut");
        playButton.SetActive(false);
        // PlayDelay deactivates the main menu. Any later path that shows it again must call
        // SetActive(true) before playing its fade-in.
        Invoke("PlayDelay",1);
    }

    void PlayDelay()
    {
        mainMenu.SetActive(false);
        modeScreen.SetActive(true);
        modeScreen.GetComponent<Animation>().Play("ModeScreenIn");
    }

    /// <summary>
    /// Main menu is reactivated at once so its fade-in plays over the mode screen's exit, and the
    /// mode screen is deactivated 1.5 s later.
    /// </summary>
    public void OnClickBackEnvirnoment()
    {
        modeScreen.GetComponent<Animation>().Play("ModeScreenOut");       
        // This follows PlayDelay's deactivation of the main menu. An Animation on an inactive
        // object would not play.
        mainMenu.SetActive(true);
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeIn");
        playButton.SetActive(true);
        Invoke("CloseEnvirnomentDelay",1.5f);
    }

    /// <summary>
    /// Shared last step for several transitions. It only hides the mode screen, so it is safe to
    /// schedule after any of them.
    /// </summary>
    void CloseEnvirnomentDelay()
    {
        modeScreen.SetActive(false);
    }

    /// <summary>
    /// Settings are animated out but not deactivated, and the three buttons disabled in
    /// OnClickSetting are enabled again.
    /// </summary>
    public void OnClickCloseSettingScreen()
    {
        settingScreen.GetComponent<Animation>().Play("SettingTransitionClose");
        settingButton.GetComponent<Button>().enabled = true;
        rateButton.GetComponent<Button>().enabled = true;
        CharacterButton.GetComponent<Button>().enabled = true;
    }

    public void OnClickRateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racinggame");
    }

    /// <summary>
    /// Car 1 needs no purchase, so it can always be selected.
    /// </summary>
    public void OnClickCharacter1()
    {
        PlayerPrefs.SetInt("SelectedCar", 1);
        SelectedCharacter(PlayerPrefs.GetInt("SelectedCar"));
        Invoke("delayCloseCharaceterSelection", 1f);
        
    }
    /// <summary>
    /// Cars 2 to 5 each check the key one number lower. For example, car 2 needs "PlayerCar1" == 1,
    /// set by OnClickBuyCharacter2. A click on an unowned car does nothing.
    /// </summary>
    public void OnClickCharacter2()
    {
        // When owned, selection is saved, the marker moves at once instead of waiting for the next
        // Update, and the character screen closes after 1 s.
        if (PlayerPrefs.GetInt("PlayerCar1") == 1)
        {
            PlayerPrefs.SetInt("SelectedCar", 2);
            SelectedCharacter(PlayerPrefs.GetInt("SelectedCar"));
            Invoke("delayCloseCharaceterSelection", 1f);
        }
    }
    public void OnClickCharacter3()
    {
        if (PlayerPrefs.GetInt("PlayerCar2") == 1)
        {
            PlayerPrefs.SetInt("SelectedCar", 3);
            SelectedCharacter(PlayerPrefs.GetInt("SelectedCar"));
            Invoke("delayCloseCharaceterSelection", 1f);
        }
    }
    public void OnClickCharacter4()
    {
        if (PlayerPrefs.GetInt("PlayerCar3") == 1)
        {
            PlayerPrefs.SetInt("SelectedCar", 4);
            SelectedCharacter(PlayerPrefs.GetInt("SelectedCar"));
            Invoke("delayCloseCharaceterSelection", 1f);
        }
    }
    public void OnClickCharacter5()
    {
        if (PlayerPrefs.GetInt("PlayerCar4") == 1)
        {
            PlayerPrefs.SetInt("SelectedCar", 5);
            SelectedCharacter(PlayerPrefs.GetInt("SelectedCar"));
            Invoke("delayCloseCharaceterSelection", 1f);
        }
    }
    /// <summary>
    /// Shared closing step for the five pick methods. The character screen is animated out while
    /// the main menu and play button come back.
    /// </summary>
    void delayCloseCharaceterSelection()
    {
        characterScreen.GetComponent<Animation>().Play("CharacterScreenCloseTransition");
        mainMenu.SetActive(true);
        playButton.SetActive(true);
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeIn");
    }
    

    /// <summary>
    /// Maps a car number to "CharacterSelected" and turns on only that car's marker. For example,
    /// counter 3 writes 3 and enables selectedText[2] while disabling the other four. Any value
    /// outside 1 to 5, including 0, changes nothing.
    /// </summary>
    void SelectedCharacter(int counter)
    {
        // Called from Update every frame, so each call rewrites the "CharacterSelected" key even
        // when it already holds the same value.
        switch (counter)
        {
            case 1:
                PlayerPrefs.SetInt("CharacterSelected", 1);
                selectedText[0].SetActive(true);
                selectedText[1].SetActive(false);
                selectedText[2].SetActive(false);
                selectedText[3].SetActive(false);
                selectedText[4].SetActive(false);

                break;
            case 2:
                PlayerPrefs.SetInt("CharacterSelected", 2);
                selectedText[0].SetActive(false);
                selectedText[1].SetActive(true);
                selectedText[2].SetActive(false);
                selectedText[3].SetActive(false);
                selectedText[4].SetActive(false);

                break;
            case 3:
                PlayerPrefs.SetInt("CharacterSelected", 3);
                selectedText[0].SetActive(false);
                selectedText[1].SetActive(false);
                selectedText[2].SetActive(true);
                selectedText[3].SetActive(false);
                selectedText[4].SetActive(false);

                break;
            case 4:
                PlayerPrefs.SetInt("CharacterSelected", 4);
                selectedText[0].SetActive(false);
                selectedText[1].SetActive(false);
                selectedText[2].SetActive(false);
                selectedText[3].SetActive(true);
                selectedText[4].SetActive(false);
                break;

            case 5:
                PlayerPrefs.SetInt("CharacterSelected", 5);
                selectedText[0].SetActive(false);
                selectedText[1].SetActive(false);
                selectedText[2].SetActive(false);
                selectedText[3].SetActive(false);
                selectedText[4].SetActive(true);
                break;

        }
    }

    /// <summary>
    /// Flips music between on and off on each click, using sliderCounter rather than the slider's
    /// value to know the current state. It forces the slider to its min or max and saves "Sound" so
    /// Start restores the same state next time.
    /// </summary>
    public void OnClickMusicSlider()
    {
        // Marks that the player has used the slider. Awake checks this flag on later loads of the
        // scene.
        audioChecker = true;
        // Example: with sound on, sliderCounter is 1, so one click sets the slider to minValue,
        // disables the camera's AudioSource, and stores "Sound" = 0. The next click takes the else
        // branch and reverses all three.
        if (sliderCounter == 1)
        {
            musicSlider.value = musicSlider.minValue;
            Camera.main.GetComponent<AudioSource>().enabled = false;
            sliderCounter = 0;
            PlayerPrefs.SetInt("Sound", 0);
        }
        else if (sliderCounter == 0)
        {
            musicSlider.value = musicSlider.maxValue;
            Camera.main.GetComponent<AudioSource>().enabled = true;
            sliderCounter = 1;
            PlayerPrefs.SetInt("Sound", 1);
        }


    }

    /// <summary>
    /// Lights star icons from the saved keys. For city levels, the else-if chain checks S3, S2, S1
    /// in that order, so each level shows and counts only its best saved grade.
    /// </summary>
    void LevelStars()
    {
        /************************************************CITY*******************************************************/
        if (PlayerPrefs.GetInt("L1S3") == 1)
        {
            level1Stars[0].SetActive(true);
            level1Stars[1].SetActive(true);
            level1Stars[2].SetActive(true);
            // Each branch adds the same number of stars it lights, so starCounter equals the count
            // of lit city icons.
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L1S2") == 1)
        {
            level1Stars[0].SetActive(true);
            level1Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L1S1") == 1)
        {
            level1Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }

        /**************************************Level 2************************************/
        if (PlayerPrefs.GetInt("L2S3") == 1)
        {
            level2Stars[0].SetActive(true);
            level2Stars[1].SetActive(true);
            level2Stars[2].SetActive(true);
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L2S2") == 1)
        {
            level2Stars[0].SetActive(true);
            level2Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L2S1") == 1)
        {
            level2Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }
        /**************************************Level 3************************************/
        if (PlayerPrefs.GetInt("L3S3") == 1)
        {
            level3Stars[0].SetActive(true);
            level3Stars[1].SetActive(true);
            level3Stars[2].SetActive(true);
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L3S2") == 1)
        {
            level3Stars[0].SetActive(true);
            level3Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L3S1") == 1)
        {
            level3Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }
        /**************************************Level 4************************************/
        if (PlayerPrefs.GetInt("L4S3") == 1)
        {
            level4Stars[0].SetActive(true);
            level4Stars[1].SetActive(true);
            level4Stars[2].SetActive(true);
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L4S2") == 1)
        {
            level4Stars[0].SetActive(true);
            level4Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L4S1") == 1)
        {
            level4Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }
        /**************************************Level 5************************************/
        if (PlayerPrefs.GetInt("L5S3") == 1)
        {
            level5Stars[0].SetActive(true);
            level5Stars[1].SetActive(true);
            level5Stars[2].SetActive(true);
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L5S2") == 1)
        {
            level5Stars[0].SetActive(true);
            level5Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L5S1") == 1)
        {
            level5Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }
        /**************************************Level 6************************************/
        if (PlayerPrefs.GetInt("L6S3") == 1)
        {
            level6Stars[0].SetActive(true);
            level6Stars[1].SetActive(true);
            level6Stars[2].SetActive(true);
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L6S2") == 1)
        {
            level6Stars[0].SetActive(true);
            level6Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L6S1") == 1)
        {
            level6Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }
        /**************************************Level 7************************************/
        if (PlayerPrefs.GetInt("L7S3") == 1)
        {
            level7Stars[0].SetActive(true);
            level7Stars[1].SetActive(true);
            level7Stars[2].SetActive(true);
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L7S2") == 1)
        {
            level7Stars[0].SetActive(true);
            level7Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L7S1") == 1)
        {
            level7Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }
        /**************************************Level 8************************************/
        if (PlayerPrefs.GetInt("L8S3") == 1)
        {
            level8Stars[0].SetActive(true);
            level8Stars[1].SetActive(true);
            level8Stars[2].SetActive(true);
            starCounter = starCounter + 3;
        }
        else if (PlayerPrefs.GetInt("L8S2") == 1)
        {
            level8Stars[0].SetActive(true);
            level8Stars[1].SetActive(true);
            starCounter = starCounter + 2;
        }
        else if (PlayerPrefs.GetInt("L8S1") == 1)
        {
            level8Stars[0].SetActive(true);
            starCounter = starCounter + 1;
        }
        /********************************************RURAL**************************************************************/
        /**************************************Level 1************************************/
        if (PlayerPrefs.GetInt("L1S1R") == 1)
        {
            // Rural grades use independent ifs rather than an else chain, so every saved grade
            // runs and each higher grade re-lights the lower icons. None of these blocks touch
            // starCounter.
            level1StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L1S2R") == 1)
        {
            level1StarsRural[0].SetActive(true);
            level1StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L1S3R") == 1)
        {
            level1StarsRural[0].SetActive(true);
            level1StarsRural[1].SetActive(true);
            level1StarsRural[2].SetActive(true);
        }

        /**************************************Level 2************************************/
        if (PlayerPrefs.GetInt("L2S1R") == 1)
        {
            level2StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L2S2R") == 1)
        {
            level2StarsRural[0].SetActive(true);
            level2StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L2S3R") == 1)
        {
            level2StarsRural[0].SetActive(true);
            level2StarsRural[1].SetActive(true);
            level2StarsRural[2].SetActive(true);
        }
        /**************************************Level 3************************************/
        if (PlayerPrefs.GetInt("L3S1R") == 1)
        {
            level3StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L3S2R") == 1)
        {
            level3StarsRural[0].SetActive(true);
            level3StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L3S3R") == 1)
        {
            level3StarsRural[0].SetActive(true);
            level3StarsRural[1].SetActive(true);
            level3StarsRural[2].SetActive(true);
        }
        /**************************************Level 4************************************/
        if (PlayerPrefs.GetInt("L4S1R") == 1)
        {
            level4StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L4S2R") == 1)
        {
            level4StarsRural[0].SetActive(true);
            level4StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L4S3R") == 1)
        {
            level4StarsRural[0].SetActive(true);
            level4StarsRural[1].SetActive(true);
            level4StarsRural[2].SetActive(true);
        }
        /**************************************Level 5************************************/
        if (PlayerPrefs.GetInt("L5S1R") == 1)
        {
            level5StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L5S2R") == 1)
        {
            level5StarsRural[0].SetActive(true);
            level5StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L5S3R") == 1)
        {
            level5StarsRural[0].SetActive(true);
            level5StarsRural[1].SetActive(true);
            level5StarsRural[2].SetActive(true);
        }
        /**************************************Level 6************************************/
        if (PlayerPrefs.GetInt("L6S1R") == 1)
        {
            level6StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L6S2R") == 1)
        {
            level6StarsRural[0].SetActive(true);
            level6StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L6S3R") == 1)
        {
            level6StarsRural[0].SetActive(true);
            level6StarsRural[1].SetActive(true);
            level6StarsRural[2].SetActive(true);
        }
        /**************************************Level 7************************************/
        if (PlayerPrefs.GetInt("L7S1R") == 1)
        {
            level7StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L7S2R") == 1)
        {
            level7StarsRural[0].SetActive(true);
            level7StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L7S3R") == 1)
        {
            level7StarsRural[0].SetActive(true);
            level7StarsRural[1].SetActive(true);
            level7StarsRural[2].SetActive(true);
        }
        /**************************************Level 8************************************/
        if (PlayerPrefs.GetInt("L8S1R") == 1)
        {
            level8StarsRural[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L8S2R") == 1)
        {
            level8StarsRural[0].SetActive(true);
            level8StarsRural[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("L8S3R") == 1)
        {
            level8StarsRural[0].SetActive(true);
            level8StarsRural[1].SetActive(true);
            level8StarsRural[2].SetActive(true);
        }

    }

    /// <summary>
    /// Opens the coin shop. The buy and play buttons are hidden so they cannot be pressed again
    /// while it is open.
    /// </summary>
    public void OnClickPlusBuy()
    {
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeOut");
        buyScreen.SetActive(true);
        playButton.SetActive(false);
        buyScreen.GetComponent<Animation>().Play("BuyScreen");
        buyButton.SetActive(false);
    }

    /// <summary>
    /// Closes the purchase and shop screens immediately, with no exit animation, and restores the
    /// main menu and both buttons.
    /// </summary>
    public void OnClickOkPurchaseScreen()
    {
        purchaseScreen.SetActive(false);
        buyScreen.SetActive(false);
        mainMenu.SetActive(true);
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeIn");
        buyButton.SetActive(true);
        playButton.SetActive(true);
    }
    /// <summary>
    /// Animated close: the clip plays now, and BuyScreenClose restores the menu after it.
    /// </summary>
    public void OnClickCrossBuyScreen()
    {
        buyScreen.GetComponent<Animation>().Play("BuyScreenOut");
        StartCoroutine(BuyScreenClose());
    }
    /// <summary>
    /// Waits 1 s of scaled time for "BuyScreenOut", then brings back the main menu and buttons and
    /// deactivates the shop.
    /// </summary>
    IEnumerator BuyScreenClose()
    {
        yield return new WaitForSeconds(1f);
        mainMenu.SetActive(true);
        mainMenu.GetComponent<Animation>().Play("MainMenuFadeIn");
        playButton.SetActive(true);
        buyScreen.SetActive(false);
        buyButton.SetActive(true);
    }

    /// <summary>
    /// Reached after OnClickCity rejected a missing car. It sends the player from the mode screen
    /// straight to the character screen.
    /// </summary>
    public void OnclickOkErrorLabel()
    {
        errorLabel.SetActive(false);
        modeScreen.GetComponent<Animation>().Play("ModeScreenOut");
        StartCoroutine(SelectedCharacterFirst());
    }
    /// <summary>
    /// The 1.5 s wait matches the mode screen's exit delay used elsewhere, so the mode screen is
    /// hidden only after ModeScreenOut has played.
    /// </summary>
    IEnumerator SelectedCharacterFirst()
    {
        yield return new WaitForSeconds(1.5f);
        modeScreen.SetActive(false);
        characterScreen.SetActive(true);
        characterScreen.GetComponent<Animation>().Play("CharacterScreenTransition");
    }

    //Buy Cars
    public void OnClickBuyCharacter2()
    {
        // Prices are 500, 750, 1000 and 1250 coins for cars 2 to 5. A purchase needs enough coins
        // and the car not already owned, so it cannot be bought twice. Example: with 800 coins,
        // buying car 2 leaves 300, and a later try at car 3 fails silently.
        if (PlayerPrefs.GetInt("Coins") >= 500 && PlayerPrefs.GetInt("PlayerCar1") != 1)
        {
            // Ownership is written before coins are deducted. Both keys are saved through
            // PlayerPrefs, and Update shows the new coin total on the next frame.
            PlayerPrefs.SetInt("PlayerCar1", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 500);
            if (PlayerPrefs.GetInt("PlayerCar1") == 1)
            {
                charcterLockImages[0].SetActive(false);
                charcterBuyButton[0].SetActive(false);
            }
        }


    }
    /// <summary>
    /// Same flow as OnClickBuyCharacter2, for "PlayerCar2" and index 1 at 750 coins.
    /// </summary>
    public void OnClickBuyCharacter3()
    {
        if (PlayerPrefs.GetInt("Coins") >= 750 && PlayerPrefs.GetInt("PlayerCar2") != 1)
        {
            PlayerPrefs.SetInt("PlayerCar2", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 750);
            if (PlayerPrefs.GetInt("PlayerCar2") == 1)
            {
                charcterLockImages[1].SetActive(false);
                charcterBuyButton[1].SetActive(false);
            }
        }
    }
    public void OnClickBuyCharacter4()
    {
        if (PlayerPrefs.GetInt("Coins") >= 1000 && PlayerPrefs.GetInt("PlayerCar3") != 1)
        {
            PlayerPrefs.SetInt("PlayerCar3", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1000);
            if (PlayerPrefs.GetInt("PlayerCar3") == 1)
            {
                charcterLockImages[2].SetActive(false);
                charcterBuyButton[2].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same flow for the last car, using "PlayerCar4" and index 3 at 1250 coins.
    /// </summary>
    public void OnClickBuyCharacter5()
    {
        if (PlayerPrefs.GetInt("Coins") >= 1250 && PlayerPrefs.GetInt("PlayerCar4") != 1)
        {
            PlayerPrefs.SetInt("PlayerCar4", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1250);
            if (PlayerPrefs.GetInt("PlayerCar4") == 1)
            {
                charcterLockImages[3].SetActive(false);
                charcterBuyButton[3].SetActive(false);
            }
        }
    }
}
