/*
 * Sets up a play session from saved preferences and handles the in-game buttons. Start reads the
 * chosen character number, activates that vehicle, aims the camera at it and disables its Damage
 * component. It then reads the chosen level number, activates that level and calls LevelData,
 * which sets the timer slider's maximum and re-enables Damage. The call order matters because
 * LevelData relies on dmg and characterDataCounter, which LoadCharacter fills in. The buttons
 * pause, resume and reload scenes through Time.timeScale and SceneManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Selected level number read from PlayerPrefs; only 1 to 10 activate anything, and level n
    /// uses Levels[n - 1].
    /// </summary>
    int counter;
    /// <summary>
    /// Level roots indexed from zero; ActiveLevel enables one of the first ten, so level number n
    /// needs at least n entries.
    /// </summary>
    public GameObject[] Levels;
    /// <summary>
    /// Vehicle roots indexed from zero; LoadCharacter enables one of the first five, with character
    /// number n using Character[n - 1].
    /// </summary>
    public GameObject[] Character;
    /// <summary>
    /// Reassigned by a tag search in LoadCharacter for characters 1 to 5, which replaces any
    /// Inspector value; other character numbers leave it as set in the Inspector.
    /// </summary>
    public Damage dmg;
    /// <summary>
    /// Saved character number; 1 to 5 select a vehicle, and any other value activates none.
    /// </summary>
    int characterCounter;
    /// <summary>
    /// Copy of counter, set only for levels 1 to 10; LevelData switches on it.
    /// </summary>
    int levelDataCounter;
    /// <summary>
    /// Set only for characters 1 to 5 and otherwise left at 0, which makes LevelData do nothing, so
    /// dmg is not touched when no vehicle was chosen.
    /// </summary>
    int characterDataCounter;
    /// <summary>
    /// Panel shown by OnClickPause and hidden by OnClickResume and OnClickRetry.
    /// </summary>
    public GameObject pauseScreen;
    public GameObject retryButton;
    
	// Use this for initialization
	void Start () {
       

        // PlayerPrefs.GetInt returns 0 for a missing key, which matches no case, so no vehicle is
        // activated.
        characterCounter = PlayerPrefs.GetInt("CharacterSelected");
        // Must run before ActiveLevel, because LevelData reads dmg and characterDataCounter, and
        // both are set here.
        LoadCharacter();

        // A missing key gives 0 here too, so no level is activated and Damage stays disabled after
        // LoadCharacter turned it off.
        counter = PlayerPrefs.GetInt("LevelSelected");
        ActiveLevel();


        // Only 1 and 0 are handled: 1 sets the main camera's AudioSource to 0.8, and 0, which a
        // missing key also returns, mutes it; any other value keeps the volume set in the scene.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            Camera.main.GetComponent<AudioSource>().volume = 0.8f;
        }
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            Camera.main.GetComponent<AudioSource>().volume = 0;
        }

    }	
	
	// Update is called once per frame
	void Update () {

	}

    void LoadCharacter()
    {
        // Every case takes the same steps: activate the vehicle, look up Damage, disable it,
        // record the character number for LevelData, and make the vehicle the camera target.
        switch(characterCounter)
        {
            // Character number 1 selects Character[0]; it is activated before the tag search
            // because GameObject.FindWithTag only returns active objects.
            case 1:
                {
                    //enable vehicle
                    Character[0].SetActive(true);

                    //disable control
                    dmg = GameObject.FindWithTag("Player").GetComponent<Damage>();
                    // Damage stays off until LevelData has set the timer slider's maximum and
                    // turned it back on.
                    dmg.enabled = false;

                    //car data
                    characterDataCounter = 1;

                    //camera fallow
                    Camera.main.GetComponent<CameraFallow>().target = Character[0].transform;
                }
                break;
            // Cases 2 to 5 repeat case 1 with Character[n - 1]; e.g. a saved value of 4 activates
            // Character[3], sets characterDataCounter to 4 and makes Character[3] the camera
            // target.
            case 2:
                {
                    Character[1].SetActive(true);

                    //disable control
                    dmg = GameObject.FindWithTag("Player").GetComponent<Damage>();
                    dmg.enabled = false;
                    characterDataCounter = 2;

                    //camera fallow
                    Camera.main.GetComponent<CameraFallow>().target = Character[1].transform;
                }
                break;
            case 3:
                {
                    Character[2].SetActive(true);

                    //disable control
                    dmg = GameObject.FindWithTag("Player").GetComponent<Damage>();
                    dmg.enabled = false;
                    characterDataCounter = 3;

                    //camera fallow
                    Camera.main.GetComponent<CameraFallow>().target = Character[2].transform;
                }
                break;
            case 4:
                {
                    Character[3].SetActive(true);

                    //disable control
                    dmg = GameObject.FindWithTag("Player").GetComponent<Damage>();
                    dmg.enabled = false;
                    characterDataCounter = 4;

                    //camera fallow
                    Camera.main.GetComponent<CameraFallow>().target = Character[3].transform;
                }
                break;
            case 5:
                {
                    Character[4].SetActive(true);

                    //disable control
                    dmg = GameObject.FindWithTag("Player").GetComponent<Damage>();
                    dmg.enabled = false;
                    characterDataCounter = 5;

                    //camera fallow
                    Camera.main.GetComponent<CameraFallow>().target = Character[4].transform;
                }
                break;
        }
    }

    void ActiveLevel()
    {
        // Maps the level number to an array slot and a level-data number: counter 6 enables
        // Levels[5], sets levelDataCounter to 6 and calls LevelData. Values outside 1 to 10 skip
        // LevelData, so Damage is not re-enabled.
        switch (counter)
        {
            case 1:
                {
                    Levels[0].SetActive(true);

                    //level data
                    levelDataCounter = 1;
                    // LevelData reads levelDataCounter rather than taking a parameter, so the
                    // field is assigned just before this call.
                    LevelData();
                }
                 break;
            case 2:
                {
                    Levels[1].SetActive(true);

                    //level data
                    levelDataCounter = 2;
                    LevelData();
                }
                break;
            case 3:
                {
                    Levels[2].SetActive(true);

                    //level data
                    levelDataCounter = 3;
                    LevelData();
                }
                break;
            case 4:
                {
                    Levels[3].SetActive(true);

                    //level data
                    levelDataCounter = 4;
                    LevelData();
                }
                break;
            case 5:
                {
                    Levels[4].SetActive(true);

                    //level data
                    levelDataCounter = 5;
                    LevelData();
                }
                break;
            case 6:
                {
                    Levels[5].SetActive(true);

                    //level data
                    levelDataCounter = 6;
                    LevelData();
                }

                break;
            case 7:
                {
                    Levels[6].SetActive(true);

                    //level data
                    levelDataCounter = 7;
                    LevelData();
                }
                break;
            case 8:
                {
                    Levels[7].SetActive(true);

                    //level data
                    levelDataCounter = 8;
                    LevelData();
                }
                break;
            case 9:
                {
                    Levels[8].SetActive(true);

                    //level data
                    levelDataCounter = 9;
                    LevelData();
                }
                break;
            case 10:
                {
                    Levels[9].SetActive(true);

                    //level data
                    levelDataCounter = 10;
                    LevelData();
                }
                break;
        }
        
    }

    void LevelData()
    {
        // The outer switch only gates the work: characters 1 to 5 all use the same level table, so
        // the timer maximum depends on the level alone.
        switch(characterDataCounter)
        {
            case 1:
                {
                    // Timer maxima by level: 1 gives 35, 2 gives 30, 3 to 5 give 40, 6 gives 45,
                    // and 7 to 10 give 55.
                    switch (levelDataCounter)
                    {
                        case 1:
                            {
                                dmg.timerSlider.maxValue = 35;
                                // Damage is re-enabled only after its slider maximum is set and
                                // only for a known level; any other level number leaves it
                                // disabled from LoadCharacter.
                                dmg.enabled = true;
                            }
                            break;
                        case 2:
                            {
                                dmg.timerSlider.maxValue = 30;
                                dmg.enabled = true;
                            }
                            break;
                        case 3:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 4:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 5:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 6:
                            {
                                dmg.timerSlider.maxValue = 45;
                                dmg.enabled = true;
                            }
                            break;
                        case 7:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                        // Levels 8 to 10 share one body, with the same value as level 7.
                        case 8:
                        case 9:
                        case 10:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                    }
                }
                break;
            // Character 2 repeats the table of character 1 unchanged; characters 3, 4 and 5 below
            // do the same.
            case 2:
                {
                    switch (levelDataCounter)
                    {
                        case 1:
                            {
                                dmg.timerSlider.maxValue = 35;
                                dmg.enabled = true;
                            }
                            break;
                        case 2:
                            {
                                dmg.timerSlider.maxValue = 30;
                                dmg.enabled = true;
                            }
                            break;
                        case 3:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 4:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 5:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 6:
                            {
                                dmg.timerSlider.maxValue = 45;
                                dmg.enabled = true;
                            }
                            break;
                        case 7:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                        case 8:
                        case 9:
                        case 10:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                    }
                }
                break;
            case 3:
                {
                    switch (levelDataCounter)
                    {
                        case 1:
                            {
                                dmg.timerSlider.maxValue = 35;
                                dmg.enabled = true;
                            }
                            break;
                        case 2:
                            {
                                dmg.timerSlider.maxValue = 30;
                                dmg.enabled = true;
                            }
                            break;
                        case 3:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 4:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 5:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 6:
                            {
                                dmg.timerSlider.maxValue = 45;
                                dmg.enabled = true;
                            }
                            break;
                        case 7:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                        case 8:
                        case 9:
                        case 10:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                    }
                }
                break;
            case 4:
                {
                    switch (levelDataCounter)
                    {
                        case 1:
                            {
                                dmg.timerSlider.maxValue = 35;
                                dmg.enabled = true;
                            }
                            break;
                        case 2:
                            {
                                dmg.timerSlider.maxValue = 30;
                                dmg.enabled = true;
                            }
                            break;
                        case 3:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 4:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 5:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 6:
                            {
                                dmg.timerSlider.maxValue = 45;
                                dmg.enabled = true;
                            }
                            break;
                        case 7:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                        case 8:
                        case 9:
                        case 10:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                    }
                }
                break;
            case 5:
                {
                    switch (levelDataCounter)
                    {
                        case 1:
                            {
                                dmg.timerSlider.maxValue = 35;
                                dmg.enabled = true;
                            }
                            break;
                        case 2:
                            {
                                dmg.timerSlider.maxValue = 30;
                                dmg.enabled = true;
                            }
                            break;
                        case 3:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 4:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 5:
                            {
                                dmg.timerSlider.maxValue = 40;
                                dmg.enabled = true;
                            }
                            break;
                        case 6:
                            {
                                dmg.timerSlider.maxValue = 45;
                                dmg.enabled = true;
                            }
                            break;
                        case 7:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                        case 8:
                        case 9:
                        case 10:
                            {
                                dmg.timerSlider.maxValue = 55;
                                dmg.enabled = true;
                            }
                            break;
                    }
                }
                break;
        }       
    }

    /// <summary>
    /// Reloads the active scene by name, so Start runs again with the same saved character and
    /// level.
    /// </summary>
    public void OnClickRetry()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        // Time.timeScale is global and survives scene loads, so a retry from the paused state
        // resets it to 1 or the reloaded scene would stay frozen.
        Time.timeScale = 1;
        // Hides the pause panel in the current scene while the asynchronous load finishes.
        pauseScreen.SetActive(false);
    }
    public void OnClickMenu()
    {
        // Leaves the session for the scene named Menu, loaded asynchronously by name.
        SceneManager.LoadSceneAsync("Menu");
    }
    public void OnClickPause()
    {
        // A time scale of 0 stops FixedUpdate calls and makes Time.deltaTime 0, so physics and
        // frame-scaled movement freeze while Update still runs for the UI.
        Time.timeScale = 0;
        pauseScreen.SetActive(true);
    }
    public void OnClickResume()
    {
        // Undoes OnClickPause: normal time scale and the panel hidden.
        Time.timeScale = 1;
        pauseScreen.SetActive(false);
    }
    public void OnClickNext()
    {
        // Advances the saved level number and reloads this scene so Start picks it up, e.g. 3
        // becomes 4 and Levels[3] is activated; past 10 no case matches and no level is activated.
        PlayerPrefs.SetInt("LevelSelected", PlayerPrefs.GetInt("LevelSelected") + 1);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);


    }
}
