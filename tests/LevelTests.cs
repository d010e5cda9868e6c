/*
 * Drives the racing level scenes through the Play helpers and checks the result of each step:
 * saved preference pairs passed to Start or Level set up the scene, and Do runs text steps
 * (contact, part, touch, tilt, wait, click) in order. Tests then read object state, PlayerPrefs
 * and the ad and store counters. Do returns printed output, which some tests search for sound and
 * log lines. The helpers below read state that several tests share: a position, the camera's
 * follow target, the timer length, the mine's blast force and the car's velocity.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LevelTests
{
    static Vector3 At(string name) => O(name).transform.position;
    static CameraFallow Follow => O("Main Camera").GetComponent<CameraFallow>();
    /// <summary>
    /// This is the slider's maxValue, the length of one timer round; ValueOf("timerSlider") reads
    /// the time left in the current round.
    /// </summary>
    static float TimerLength => O("timerSlider").GetComponent<Slider>().maxValue;
    /// <summary>
    /// Tests read this as 0 before the mine goes off and 1000 after.
    /// </summary>
    static float Blast => O("Mine").GetComponent<PointEffector2D>().forceMagnitude;
    static Vector2 Speed => Body("Character0").velocity;

    [Fact]
    public void L1_TheLevelStartsWithTheSelectedCarStageTimerAndMusic()
    {
        // The selection values are one-based and the object names zero-based: CharacterSelected 3
        // makes Character2 active and LevelSelected 6 makes Levels5 active; Sound 1 gives music at
        // volume 0.8.
        Start("Level1", ("CharacterSelected", 3), ("LevelSelected", 6), ("Sound", 1));
        Assert.True(On("Character2") && !On("Character0"));
        Assert.True(On("Levels5") && !On("Levels1"));
        Assert.Same(O("Character2").transform, Follow.target);
        Assert.Equal(45, TimerLength);
        Assert.Equal(0.8f, O("Main Camera").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void EachLevelHasItsTimerLengthAndTheMusicIsSilentWithSoundOff()
    {
        // Indexed by level - 1, so level 6 reads 45, the same length the first test expects.
        float[] seconds = { 35, 30, 40, 40, 40, 45, 55, 55, 55, 55 };
        for (int level = 1; level <= 10; level++)
        {
            // 1 + level % 5 cycles through the cars: level 1 picks car 2 and level 5 picks car 1.
            // No Sound pair is saved, so the music volume stays 0.
            Start("Level2", ("CharacterSelected", 1 + level % 5), ("LevelSelected", level));
            Assert.Equal(seconds[level - 1], TimerLength);
            Assert.Equal(0, O("Main Camera").GetComponent<AudioSource>().volume);
        }
    }

    [Fact]
    public void L2_TouchingTheRightHalfDrivesTheCarForwardWhileATyreIsOnTheFloor()
    {
        Level();
        // Drive force needs a tyre in contact with the floor, so the contact step comes before the
        // touch; one second of driving ends at about 5 units per second and 3.5 to 4 units along.
        Do("contact frontTire Floor", "touch 1800", "wait 1");
        Assert.InRange(Speed.x, 5, 5.2f);
        Assert.InRange(At("Character0").x, 3.5f, 4);
        Assert.True(O("frontTire").transform.rotation.eulerAngles.z < 0);
    }

    [Fact]
    public void TheLeftHalfDrivesBackUntilTimeOffsetAfterTheTyresLeaveTheGround()
    {
        Level();
        Do("contact rearTire Wood", "touch 1800", "wait 0.3");
        float leaving = Speed.x;
        // Parting the wood takes the tyre off the ground while the left-half touch keeps
        // reversing. The speed falls by more than 2 at first, is below -1 after 0.6 seconds, and
        // then stays unchanged, so the reverse force stops a short time after leaving.
        Do("part rearTire Wood", "touch 100", "wait 0.3");
        Assert.True(Speed.x < leaving - 2);
        Do("wait 0.3");
        float coasting = Speed.x;
        Assert.True(coasting < -1);
        Do("wait 0.5");
        Assert.Equal(coasting, Speed.x);
    }

    [Fact]
    public void InTheAirTheTiltTurnsTheCar()
    {
        Level();
        // Tilt 0.5 for one second turns the car to about -90 degrees, and tilt -0.5 for half a
        // second turns it back by about 45.
        Do("wait 0.5", "tilt 0.5", "wait 1");
        Assert.InRange(Body("Character0").rotation, -92, -88);
        Do("tilt -0.5", "wait 0.5");
        Assert.InRange(Body("Character0").rotation, -48, -42);
        float turned = Body("Character0").rotation;
        // Once a tyre touches the floor, tilt no longer turns the car, so the rotation stays where
        // it was.
        Do("tilt 0.1", "wait 0.5", "contact frontTire Floor", "wait 0.1", "tilt 0.5", "wait 0.5");
        Assert.Equal(turned, Body("Character0").rotation);
    }

    [Fact]
    public void L3_EachEmptiedTimerTakesAStarAndTheThirdShowsTheFailScreen()
    {
        Level();
        // Level() starts a 30-second timer. At 29.5 seconds the first star is still shown; at 30.1
        // it is gone and a new round has begun.
        Do("wait 29.5");
        Assert.True(On("stars0"));
        Do("wait 0.6");
        Assert.False(On("stars0"));
        Assert.InRange(ValueOf("timerSlider"), 29, 30);
        Do("wait 30.1");
        // Each further 30.1-second wait empties another round, and the third empty round shows the
        // fail screen.
        Assert.True(!On("stars1") && On("stars2") && !On("failScreen"));
        Do("wait 30.1");
        Assert.True(!On("stars2") && On("failScreen"));
    }

    [Fact]
    public void L4_TheWinPointPaysClearsTheLevelPlaysTheSoundAndShowsOneAd()
    {
        Level();
        // Touching the win point with no star lost pays 80 coins, saves the cleared flag and the
        // three-star grade, and shows one ad.
        string printed = Do("contact Character0 Level2");
        Assert.True(On("WinScreen") && !On("pauseButton") && !On("retryButton"));
        Assert.Equal("80", TextOf("wintext"));
        Assert.Equal(120, O("wintext").GetComponent<Text>().fontSize);
        Assert.True(On("rewardedStars0") && On("rewardedStars1") && On("rewardedStars2"));
        Assert.Equal(80, Pref("Coins"));
        Assert.Equal(1, Pref("level2Cleared"));
        Assert.Equal(1, Pref("L2S3"));
        Assert.Contains("Sound: win", printed);
        Assert.Equal(1, Advertisement.shown);
    }

    [Fact]
    public void PayGradeAndRewardedStarsGoByStarsKept()
    {
        // Each lost timer round lowers the pay by 20 and the grade by one: one loss gives 60 and
        // L2S2, two give 40 and L2S1. Sound 0 means the win sound is not printed.
        foreach (var (lost, coins, grade) in new[] { (1, 60, "L2S2"), (2, 40, "L2S1") })
        {
            Level(saved: ("Sound", 0));
            for (int i = 0; i < lost; i++)
            {
                Do("wait 30.1");
            }
            Assert.DoesNotContain("Sound: win", Do("contact Character0 Level2"));
            Assert.Equal(coins.ToString(), TextOf("wintext"));
            Assert.Equal(coins, Pref("Coins"));
            Assert.Equal(1, Pref(grade));
            Assert.Equal(0, Pref("L2S3"));
            // rewardedStars1 shows only when a single star was lost.
            Assert.True(On("rewardedStars0") && On("rewardedStars1") == (lost == 1) && !On("rewardedStars2"));
        }
    }

    [Fact]
    public void RuralLevelsSaveRuralKeysAndAWinPointWithAnotherNameSavesNone()
    {
        // The Level2 scene is the rural one, so its keys end in R and the city keys stay unset.
        Level("Level2");
        Do("contact Character0 Level2");
        Assert.Equal(1, Pref("L2S3R"));
        Assert.Equal(1, Pref("level2ClearedRural"));
        Assert.Equal(0, Pref("L2S3") + Pref("level2Cleared"));

        // The win point here is named Level9 and level 9 is selected, yet only Coins is added. The
        // key list must match these four keys exactly, in this order.
        Start("Level1", ("CharacterSelected", 1), ("LevelSelected", 9), ("ShowAds", 1));
        Do("contact Character0 Level9");
        Assert.Equal(80, Pref("Coins"));
        Assert.Equal(new[] { "CharacterSelected", "Coins", "LevelSelected", "ShowAds" }, PlayerPrefs.ints.Keys);
    }

    [Fact]
    public void ASecondWinPointHitPaysNothingMoreAndTheTimerStops()
    {
        Level();
        // A second hit after parting pays and shows nothing more, and the timer stays frozen once
        // the first hit has been handled.
        Do("contact Character0 Level2", "part Character0 Level2", "contact Character0 Level2", "wait 1");
        float stopped = ValueOf("timerSlider");
        Do("wait 1");
        Assert.Equal(80, Pref("Coins"));
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal(stopped, ValueOf("timerSlider"));
    }

    [Fact]
    public void RemovedAdsShowNoInterstitialOnAWinOrAFall()
    {
        // ShowAds 1 means the ads were removed, so neither a win nor a fall shows an interstitial.
        Level(saved: ("ShowAds", 1));
        Do("contact Character0 Level2");
        Assert.Equal(0, Advertisement.shown);
        Level(saved: ("ShowAds", 1));
        Do("contact Character0 LevelFail");
        Assert.Equal(0, Advertisement.shown);
    }

    [Fact]
    public void L5_AFallShowsTheFailScreenAndResetPositionPutsTheCarBack()
    {
        Level();
        // The pause click after the fall is checked to leave the pause and retry buttons hidden;
        // the fall shows "0" coins and stops the camera following.
        Do("contact frontTire Floor", "touch 1800", "wait 0.5", "contact Character0 LevelFail", "click OnClickPause");
        Assert.Equal(1, Advertisement.shown);
        Assert.True(On("failScreen") && !On("pauseButton") && !On("retryButton"));
        Assert.Equal("0", TextOf("failText"));
        Assert.False(Follow.enabled);
        Do("click ResetPosition");
        // ResetPosition moves the car onto levelResetPosition1, hides the fail screen, turns
        // following back on and sets timeScale back to 1.
        Assert.Equal(At("levelResetPosition1"), At("Character0"));
        Assert.False(On("failScreen"));
        Assert.True(Follow.enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResetPositionRebuildsTheStarCountFromTheStarsShown()
    {
        // For each number of stars already lost, a fall and reset must keep that count, so the
        // next empty round takes the next star.
        for (int lost = 0; lost < 3; lost++)
        {
            Level();
            for (int i = 0; i < lost; i++)
            {
                Do("wait 30.1");
            }
            Do("contact Character0 LevelFail", "wait 1", "click ResetPosition", "wait 30.1");
            Assert.False(On("stars" + lost));
            Assert.True(lost == 2 || On("stars" + (lost + 1)));
        }
        Level();
        // After three empty rounds show the fail screen, ResetPosition brings back all three
        // stars.
        Do("wait 30.1", "wait 30.1", "wait 30.1", "click ResetPosition", "wait 0.1");
        Assert.False(On("failScreen"));
        Assert.True(On("stars0") && On("stars1") && On("stars2"));
    }

    [Fact]
    public void L6_MineFireForceMultipliarAndJumpActOnTheCar()
    {
        Level();
        // The mine's force stays 0 for between 0.45 and 0.55 seconds after contact and then
        // becomes 1000, with a blast spawned at the mine.
        Do("contact Character0 Mine");
        Assert.Equal("chngeSprite", SpriteOf("Mine"));
        Do("wait 0.45");
        Assert.Equal(0, Blast);
        Do("wait 0.1");
        Assert.Equal(1000, Blast);
        Assert.Equal(At("Mine"), At("blast(Clone)"));

        float fireX = At("Fire").x;
        // Touching the fire moves it 2 units along x and attaches a flame to the car, one unit up
        // and scaled 2.5.
        Do("contact Character0 Fire");
        Assert.Equal(fireX + 2, At("Fire").x);
        Transform fire = O("fire(Clone)").transform;
        Assert.Same(O("Character0").transform, fire.parent);
        Assert.Equal(new Vector3(0, 1, 0), fire.localPosition);
        Assert.Equal(new Vector3(2.5f, 2.5f, 2.5f), fire.localScale);

        // ForceMultipliar raises x from 4 to 10 and keeps y at 3; Jump then raises y to 30 and
        // keeps x.
        Body("Character0").velocity = new Vector2(4, 3);
        Do("contact Character0 ForceMultipliar");
        Assert.Equal(new Vector2(10, 3), Speed);

        Do("contact Character0 Jump");
        Assert.Equal(new Vector2(10, 30), Speed);
    }

    [Fact]
    public void L7_PadsTrapMineAndWoodActThroughTheTyres()
    {
        Level();
        // When a tyre touches the pads, Jump sets velocity (5, 10) and JumpBack sets x to -5.
        Do("contact frontTire Jump");
        Assert.Equal(5, Speed.x, 3);
        Assert.Equal(10, Speed.y, 3);
        Do("contact rearTire JumpBack");
        Assert.Equal(-5, Speed.x, 3);

        Do("contact frontTire Trap");
        Assert.Equal("FlipLeft", ClipOf("flipLeft"));
        Assert.Equal("FlipRight", ClipOf("flipRight"));
        Assert.Equal("chngeSprite", SpriteOf("Trap"));

        GameObject mine = O("Mine");
        // A mine touched by a tyre changes sprite between 0.1 and 0.2 seconds later. The mine and
        // its splash are gone after 0.85 seconds in all.
        Do("contact rearTire Mine", "wait 0.1");
        Assert.Equal("Mine", SpriteOf("Mine"));
        Do("wait 0.1");
        Assert.Equal("chngeSprite", SpriteOf("Mine"));
        Assert.Equal(1000, Blast);
        Assert.Equal(At("Mine"), At("bombSplash(Clone)"));
        Do("wait 0.65");
        Assert.False(mine.inScene);
        Assert.Null(O("bombSplash(Clone)"));

        // The wood stays kinematic for at least 0.2 seconds after a tyre leaves it and is free by
        // 0.3. After it hits the floor, it stays for 0.9 seconds and is removed by 1.1.
        Do("contact frontTire Wood", "part frontTire Wood", "wait 0.2");
        Assert.True(Body("Wood").isKinematic);
        Do("wait 0.1");
        Assert.False(Body("Wood").isKinematic);
        GameObject wood = O("Wood");
        Do("contact Wood Floor", "wait 0.9");
        Assert.True(wood.inScene);
        Do("wait 0.2");
        Assert.False(wood.inScene);
    }

    [Fact]
    public void L8_PauseResumeRetryNextAndMenuButtons()
    {
        Level();
        // Pausing sets timeScale to 0, so the timer value holds until resume.
        Do("click OnClickPause", "wait 1");
        float held = ValueOf("timerSlider");
        Assert.Equal(0, Time.timeScale);
        Assert.True(On("pauseScreen"));
        Do("wait 1");
        Assert.Equal(held, ValueOf("timerSlider"));
        Do("click OnClickResume", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(On("pauseScreen"));
        Assert.True(ValueOf("timerSlider") < held - 0.9f);

        // Retry restarts at a full 30-second round. Next moves from level 2 to 3, so Levels2 shows
        // and the timer becomes 40, the third entry in the table.
        Do("click OnClickPause", "click OnClickRetry", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(ValueOf("timerSlider"), 29.8f, 30);
        Do("click OnClickNext", "wait 0.1");
        Assert.Equal(3, Pref("LevelSelected"));
        Assert.True(On("Levels2"));
        Assert.Equal(40, TimerLength);
        Do("click OnClickMenu", "wait 0.1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void L9_HurdleNpcParallaxAndTheFollowingCamera()
    {
        Level();
        // Touching the hurdle starts the flip platform animation and swaps the hurdle's sprite.
        Do("contact Character0 Hurdle");
        Assert.True(O("flipPlateForm").GetComponent<Animation>().enabled);
        Assert.Equal("changeSprite", SpriteOf("Hurdle"));

        float npcX = At("Npc").x;
        Do("wait 1");
        Assert.Equal(npcX + 1, At("Npc").x, 1);
        // The npc walks about one unit per second, flips at the waypoint and walks back to where
        // it started.
        Do("contact Npc NpcWaypoint", "wait 1");
        Assert.True(O("Npc").GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(npcX, At("Npc").x, 1);
        GameObject npc = O("Npc");
        // Hitting the npc hides it at once; it is removed within 0.6 seconds and the blood splash
        // within 1.1.
        Do("contact Character0 Npc");
        Assert.False(npc.activeSelf);
        Assert.NotNull(O("bloodSplash(Clone)"));
        Do("wait 0.6");
        Assert.False(npc.inScene);
        Do("wait 0.5");
        Assert.Null(O("bloodSplash(Clone)"));

        // The camera sits at the car's x with y 0 and z -10. The second background moves twice as
        // far as the first, which gives the parallax.
        Body("Character0").velocity = new Vector2(5, 0);
        Do("wait 1");
        Assert.Equal(new Vector3(At("Character0").x, 0, -10), At("Main Camera"));
        Assert.InRange(At("backGrounds0").x, 0.05f, 0.125f);
        Assert.Equal(2 * At("backGrounds0").x, At("backGrounds1").x, 2);
    }
}
