/*
 * Runs a level's star timer and handles what the car hits, paying coins and saving progress when
 * it reaches a goal. Update drains a slider-driven countdown; each time it empties, `counter` goes
 * up by one and one star is hidden, and once the third star is hidden the fail screen appears.
 * OnTriggerEnter2D acts on the touched object's tag: a win pays coins by stars kept and calls
 * levelClear to store PlayerPrefs flags; a mine is queued for a delayed MineBlast; a fail zone
 * stops play. `counter` is the shared state: 0 to 3 counts stars lost, and 10 marks the level as
 * ended, which freezes the timer. ResetPosition moves the car back to a spawn point and rebuilds
 * `counter` from the stars still shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
/// <summary>
/// //////////////////////////////////////Colision detection and star counter/////////////////////////////////////////
/// </summary>
public class Damage : MonoBehaviour {

	/// <summary>
	/// Start fills `timer` from this slider's maxValue, and Update copies `timer` into the slider's
	/// value every frame, so the slider is both display and zero-detector.
	/// </summary>
	public Slider timerSlider;
	/// <summary>
	/// Update hides entries 0, 1 and 2 as `counter` reaches 1, 2 and 3, and ResetPosition reads
	/// their active state back, so at least three entries are required.
	/// </summary>
	public GameObject [] stars;
	/// <summary>
	/// Seconds left in the current star period; it counts down from the slider's maxValue and is
	/// refilled whenever a star is lost.
	/// </summary>
	float timer;
	/// <summary>
	/// failText is set to "0" on a fail; wintext shows the coins just paid.
	/// </summary>
	public Text failText,wintext;
	/// <summary>
	/// `counter` holds stars lost, from 0 to 3, or 10 once the level is won or failed; 10 stops the
	/// countdown because Update only ticks below 3 and only adds at 3 or less.
	/// </summary>
	int counter,reward,c;
	public GameObject bloodSplash;
	public GameObject fire;
    public GameObject WinScreen;
    public GameObject failScreen;
    GameObject clone;
    public GameObject chngeSprite;
    public GameObject blast;
    GameObject blastClone;
    /// <summary>
    /// Win-screen stars: all three are lit when no star was lost, the first two for one lost, only
    /// the first for two lost.
    /// </summary>
    public GameObject[] rewardedStars;
    GameObject fireClone;
    Transform blastPos;
    GameObject blastPointer;
    /// <summary>
    /// Mines touched but not yet exploded, oldest first; each entry is removed by exactly one
    /// MineBlast call.
    /// </summary>
    Queue<GameObject> mines = new Queue<GameObject>();
    /// <summary>
    /// Spawn points indexed by the LevelSelected pref minus one, so levels 1 to 8 need eight
    /// entries.
    /// </summary>
    public GameObject[] levelResetPosition;
    public GameObject pauseButton;
    public GameObject retryButton;
    public GameObject rewardAdButton;
    public AdsManager ads;
    Text text;
    /// <summary>
    /// Limits this instance to one interstitial: the first win or fail that shows an ad clears it.
    /// </summary>
    public bool showAds = true;
    // Use this for initialization

    void Start () {
        // FindWithTag returns null when no object has the tag, so the scene needs a "MainCamera"
        // and an "Audio" tagged object, or the GetComponent calls here throw.
        ads = GameObject.FindWithTag("MainCamera").GetComponent<AdsManager>();
        aud = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioSource>();
        timer = timerSlider.maxValue;

	}

	// Update is called once per frame
	void Update () {
		// Slider.value clamps to the slider's range, so a timer that overshoots below zero, e.g.
		// 0.01 − 0.016 = −0.006, reads back as the minimum; the == 0 test below relies on that
		// minimum being 0.
		timerSlider.value = timer;

		// Counting stops once three stars are lost or `counter` is 10, so an ended level keeps its
		// remaining time frozen.
		if ((timer>0) && counter<3) {

			timer -= Time.deltaTime;
		}

		// Each time the period runs out, one star is lost and the timer refills; with maxValue 30,
		// stars go at about 30, 60 and 90 seconds.
		if (timerSlider.value == 0 && counter <=3) {

			counter += 1;
			timer = timerSlider.maxValue;
		}
		// Only the branch for the current count runs, but stars hidden in earlier frames stay
		// hidden, so the effect accumulates.
		if (counter == 1) {
			stars [0].SetActive (false);
		} else if (counter == 2) {

			stars [1].SetActive (false);
			// This check only logs and changes no state.
			if (timerSlider.value < 26) {
				Debug.Log ("Star2");
	

				
			}
		} else if (counter ==3) {
			stars [2].SetActive (false);
		} 
		// Checked every frame, so the fail screen reappears as long as the third star is hidden,
		// including after a win if that star was already gone.
		if (stars [2].activeSelf == false) {
			failScreen.SetActive (true);

		}

	}
	void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag=="Jump") {
			Debug.Log ("jump");
			// The pad launches the car upward at 30 and keeps its horizontal speed.
			gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (gameObject.GetComponent<Rigidbody2D> ().velocity.x, 30);
		}
	}

	/// <summary>
	/// Found in Start and used only for the win sound.
	/// </summary>
	private AudioSource aud;
	/// <summary>
	/// A collider carries one tag, so at most one of the following branches acts per trigger.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
        if (col.gameObject.tag == "WinPoint")
        {
            // GetInt returns 0 for a missing key, so the win sound plays only after "Sound" has
            // been set to 1.
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                aud.PlayOneShot(aud.clip);
            }
            // A missing "ShowAds" key reads 0, so the ad shows unless that pref holds another
            // value; the win sound and ad fire regardless of `counter`.
            if (showAds && PlayerPrefs.GetInt("ShowAds") == 0)
            {
                ads.ShowInterstitial();
                Debug.Log("Adds Not Removed");
                showAds = false;
            }
            // The payout depends on stars lost: 80, 60 or 40 coins for 0, 1 or 2. For example, 100
            // stored coins become 180 on a clean run. `counter` 3 or 10 pays nothing, and since
            // levelClear sets 10 when the goal name and scene match, a second touch pays nothing.
            if (counter == 0)
            {
                WinScreen.SetActive(true);
                wintext.text = "80";
                rewardedStars[0].SetActive(true);
                rewardedStars[1].SetActive(true);
                rewardedStars[2].SetActive(true);
                pauseButton.SetActive(false);
                retryButton.SetActive(false);
                // Integer division sizes the text from screen width, e.g. 1920 / 16 = 120; only
                // the three-star branch does this.
                wintext.fontSize = Screen.width / 16;
                PlayerPrefs.SetInt("Coins", (PlayerPrefs.GetInt("Coins") + 80));
                // `counter` is passed before levelClear overwrites it with 10.
                levelClear(col.gameObject, counter);

            }
            else if (counter == 1)
            {
                WinScreen.SetActive(true);
                wintext.text = "60";
                rewardedStars[0].SetActive(true);
                rewardedStars[1].SetActive(true);
                pauseButton.SetActive(false);
                retryButton.SetActive(false);
                PlayerPrefs.SetInt("Coins", (PlayerPrefs.GetInt("Coins") + 60));
                levelClear(col.gameObject, counter);

            }
            else if (counter == 2)
            {
                WinScreen.SetActive(true);
                wintext.text = "40";
                rewardedStars[0].SetActive(true);
                pauseButton.SetActive(false);
                retryButton.SetActive(false);
                PlayerPrefs.SetInt("Coins", (PlayerPrefs.GetInt("Coins") + 40));
                levelClear(col.gameObject, counter);

            }
        }
        // The sprite swaps at once, while the explosion waits for the delayed MineBlast.
        if (col.gameObject.tag == "Mine")
        {
            col.gameObject.GetComponent<SpriteRenderer>().sprite = chngeSprite.GetComponent<SpriteRenderer>().sprite;
            // The blast is delayed half a second after the mine sprite swaps; each mine waits in
            // the queue until its own blast.
            mines.Enqueue(col.gameObject);
            Invoke("MineBlast", 0.50f);
        }
        // A missing "ShowAds" key also shows the ad here; only a value of exactly 1 suppresses it.
        if (col.gameObject.tag == "LevelFail")
        {
            if (showAds && PlayerPrefs.GetInt("ShowAds")!=1)
            {
                ads.ShowInterstitial();
                showAds = false;
            }
            // Setting 10 freezes the timer and blocks any later WinPoint payout until
            // ResetPosition rebuilds `counter`.
            counter = 10;
            failText.text = "0";
            pauseButton.SetActive(false);
            retryButton.SetActive(false);
            // Stops the camera following the car; ResetPosition re-enables it.
            Camera.main.GetComponent<CameraFallow>().enabled = false;
            failScreen.SetActive(true);
        }
        if (col.gameObject.tag == "Fire")
        {
            // This moves the touched fire object itself 2 units right before spawning there, so
            // each touch shifts it further along.
            Transform fireTransform = col.gameObject.transform;
            fireTransform.position = new Vector3(fireTransform.position.x+2.0f, fireTransform.position.y, fireTransform.position.z);
            fireClone = Instantiate(fire, fireTransform.position, fireTransform.rotation)as GameObject;
            fireClone.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            // Setting Transform.parent keeps world scale, so the 2.5 scale set above holds in
            // world space and localScale adapts to the car's scale.
            fireClone.transform.parent = gameObject.transform;
            // After parenting, the flame sits 1 unit above the car's origin and travels with it.
            fireClone.transform.localPosition = new Vector3(0, 1.0f, 0);
        }
        if (col.gameObject.tag == "ForceMultipliar")
        {
            // Multiplies horizontal speed by 2.5 on each touch, e.g. 8 becomes 20, and keeps
            // vertical speed; the car needs a carTest component with its `rb` assigned.
            gameObject.GetComponent<carTest>().rb.velocity= new Vector2 (gameObject.GetComponent<carTest>().rb.velocity.x*2.5f,gameObject.GetComponent<carTest>().rb.velocity.y);
        }
    }

    /// <summary>
    /// Every Invoke uses the same 0.5 s delay, so calls arrive in touch order and Dequeue always
    /// takes the mine whose timer fired. Setting forceMagnitude to 1000 makes that mine's
    /// PointEffector2D push nearby bodies, and a blast prefab is spawned at its spot.
    /// </summary>
    void MineBlast()
    {
        blastPointer = mines.Dequeue();
        blastPos = blastPointer.transform;
        blastPointer.GetComponent<PointEffector2D>().forceMagnitude = 1000;
        Instantiate(blast, blastPos.position, blastPos.rotation);
    }
    /// <summary>
    /// Scene build index 1 or 2 picks the key set, the goal object's name "Level1" to "Level8"
    /// picks the level, and `starCounter` 0, 1 or 2 picks star key S3, S2 or S1 (stars kept = 3 −
    /// lost). For example, scene 2, goal "Level4" and `starCounter` 1 set L4S2R and
    /// level4ClearedRural to 1. Any other scene, name or count writes no star key and leaves
    /// `counter` as it is.
    /// </summary>
    void levelClear(GameObject other,int starCounter)
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            switch (other.gameObject.name)
            {
                case "Level1":
                    // In this scene the cleared flag is written first, so it is set even when
                    // `starCounter` matches no case.
                    PlayerPrefs.SetInt("level1Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L1S3", 1);
                            // Marks the level as ended, stopping the timer and further payouts.
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L1S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L1S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
                case "Level2":
                    PlayerPrefs.SetInt("level2Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L2S3", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L2S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L2S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
                case "Level3":
                    PlayerPrefs.SetInt("level3Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L3S3", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L3S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L3S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
                case "Level4":
                    PlayerPrefs.SetInt("level4Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L4S3", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L4S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L4S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
                case "Level5":
                    PlayerPrefs.SetInt("level5Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L5S3", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L5S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L5S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
                case "Level6":
                    PlayerPrefs.SetInt("level6Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L6S3", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L6S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L6S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
                case "Level7":
                    PlayerPrefs.SetInt("level7Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L7S3", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L7S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L7S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
                case "Level8":
                    PlayerPrefs.SetInt("level8Cleared", 1);
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L8S3", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L8S2", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L8S1", 1);
                            counter = 10;
                            break;

                    }
                    break;
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            // In this scene keys carry an R suffix, and the cleared flag is written after the star
            // switch, again whatever `starCounter` holds.
            switch (other.gameObject.name)
            {
                case "Level1":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L1S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L1S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L1S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level1ClearedRural", 1);
                    break;
                case "Level2":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L2S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L2S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L2S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level2ClearedRural", 1);
                    break;
                case "Level3":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L3S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L3S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L3S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level3ClearedRural", 1);
                    break;
                case "Level4":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L4S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L4S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L4S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level4ClearedRural", 1);
                    break;
                case "Level5":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L5S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L5S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L5S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level5ClearedRural", 1);
                    break;
                case "Level6":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L6S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L6S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L6S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level6ClearedRural", 1);
                    break;
                case "Level7":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L7S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L7S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L7S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level7ClearedRural", 1);
                    break;
                case "Level8":
                    switch (starCounter)
                    {
                        case 0:
                            PlayerPrefs.SetInt("L8S3R", 1);
                            counter = 10;
                            break;
                        case 1:
                            PlayerPrefs.SetInt("L8S2R", 1);
                            counter = 10;
                            break;
                        case 2:
                            PlayerPrefs.SetInt("L8S1R", 1);
                            counter = 10;
                            break;

                    }
                    PlayerPrefs.SetInt("level8ClearedRural", 1);
                    break;
            }
        }
      
    }
    /// <summary>
    /// LevelSelected values 1 to 8 map to spawn points 0 to 7; any other value leaves position and
    /// rotation unchanged, while the rest of the reset still runs.
    /// </summary>
    public void ResetPosition()
    {
        if (PlayerPrefs.GetInt("LevelSelected") == 1)
        {
            gameObject.transform.position = levelResetPosition[0].transform.position;
            gameObject.transform.rotation = levelResetPosition[0].transform.rotation;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 2)
        {
            gameObject.transform.position = levelResetPosition[1].transform.position;
            gameObject.transform.rotation = levelResetPosition[1].transform.rotation;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 3)
        {
            gameObject.transform.position = levelResetPosition[2].transform.position;
            gameObject.transform.rotation = levelResetPosition[2].transform.rotation;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 4)
        {
            gameObject.transform.position = levelResetPosition[3].transform.position;
            gameObject.transform.rotation = levelResetPosition[3].transform.rotation;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 5)
        {
            gameObject.transform.position = levelResetPosition[4].transform.position;
            gameObject.transform.rotation = levelResetPosition[4].transform.rotation;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 6)
        {
            gameObject.transform.position = levelResetPosition[5].transform.position;
            gameObject.transform.rotation = levelResetPosition[5].transform.rotation;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 7)
        {
            gameObject.transform.position = levelResetPosition[6].transform.position;
            gameObject.transform.rotation = levelResetPosition[6].transform.rotation;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 8)
        {
            gameObject.transform.position = levelResetPosition[7].transform.position;
            gameObject.transform.rotation = levelResetPosition[7].transform.rotation;
        }
        // Undoes the fail state: hides the screen, sets time scale back to normal and restores
        // camera follow.
        failScreen.SetActive(false);
        Time.timeScale = 1.0f;
        Camera.main.GetComponent<CameraFallow>().enabled = true;
        // Rebuilds counter from the stars still shown.
        if (stars[0].activeSelf == true && stars[1].activeSelf == true && stars[2].activeSelf == true)
        {
            // A `counter` of 10 left by a fail becomes the real loss count again, so the countdown
            // resumes. `timer` is not refilled, so the current period continues from where it
            // stopped. For example, with star 0 hidden and stars 1 and 2 shown, `counter` becomes
            // 1.
            counter = 0;
        }
        else if (stars[1].activeSelf == true && stars[2].activeSelf == true)
        {
            counter = 1;
        }
        else if (stars[2].activeSelf == true)
        {
        counter = 2;
        }
        else
        {
            // All three stars lost to the timer: the retry starts the stars over.
            stars[0].SetActive(true);
            stars[1].SetActive(true);
            stars[2].SetActive(true);
            counter = 0;
        }
    }
}
