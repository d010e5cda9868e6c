/*
 * Drives the menu scene through the Play helpers: Start loads saved preference pairs, and Do runs
 * click and wait steps. Tests then check shown objects, animation clips, saved keys and printed
 * store output. The menu's features are covered in turn: restoring saved stars, coins and locks,
 * the music toggle, screen changes with their animation delays, buying and selecting cars, mode
 * and level choice, and the coin shop with its purchase results.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void M1_StartRestoresSoundStarsCoinsAndLocksAndUnlocksRuralModeAt16Stars()
    {
        // Five three-star city levels give 15 and L6S1 adds 1, for 16; the rural L4S2R grade does
        // not add to this label. Sixteen stars unlock rural mode, shown by Level2UnLocked and the
        // hidden level2LockImage.
        Start("Menu", ("Sound", 1), ("Coins", 300), ("PlayerCar2", 1), ("level3Cleared", 1), ("level5ClearedRural", 1),
            ("L1S3", 1), ("L2S3", 1), ("L3S3", 1), ("L4S3", 1), ("L5S3", 1), ("L6S1", 1), ("L4S2R", 1));
        Assert.True(Music);
        Assert.Equal(1, ValueOf("musicSlider"));
        Assert.Equal("Stars: 16", TextOf("starLabel"));
        Assert.Equal("Coins:  300", TextOf("coinText"));
        // The grade number sets how many star images show: L6S1 shows one and L4S2R shows two
        // rural stars.
        Assert.True(On("level6Stars0") && !On("level6Stars1"));
        Assert.True(On("level4StarsRural1") && !On("level4StarsRural2"));
        // PlayerCar2 owned hides lock image and buy button 1, so the car key number runs one above
        // the image index.
        Assert.False(On("charcterLockImages1") || On("charcterBuyButton1"));
        Assert.True(On("charcterLockImages0"));
        // level3Cleared unlocks city image 2 and level5ClearedRural unlocks rural image 4, so a
        // cleared level opens the one after it.
        Assert.False(On("lockImagesCity2") || On("LockImageRural4"));
        Assert.True(On("lockImagesCity1"));
        Assert.Equal(1, Pref("Level2UnLocked"));
        Assert.False(On("level2LockImage"));
    }

    [Fact]
    public void RuralModeStaysLockedBelow16StarsAndMusicOffWithoutSound()
    {
        // Fifteen stars are one short of the 16 needed, so rural mode stays locked; with no Sound
        // key the music is off.
        Start("Menu", ("L1S3", 1), ("L2S3", 1), ("L3S3", 1), ("L4S3", 1), ("L5S3", 1));
        Assert.Equal("Stars: 15", TextOf("starLabel"));
        Assert.Equal(0, Pref("Level2UnLocked"));
        Assert.True(On("level2LockImage"));
        Assert.False(Music);
    }

    [Fact]
    public void ACityLevelShowsAndCountsItsBestSavedGrade()
    {
        // Only the best grade per level counts: L1S3 beats L1S1 for 3, and L2S2 beats L2S1 for 2,
        // giving 5.
        Start("Menu", ("L1S1", 1), ("L1S3", 1), ("L2S1", 1), ("L2S2", 1));
        Assert.True(On("level1Stars0") && On("level1Stars1") && On("level1Stars2"));
        Assert.True(On("level2Stars1") && !On("level2Stars2"));
        Assert.Equal("Stars: 5", TextOf("starLabel"));
    }

    [Fact]
    public void M2_TheMusicSliderSwitchesTheMusicAndSavesSound()
    {
        Start("Menu");
        // Each click flips the music and saves Sound as 1 or 0, with the slider following.
        Do("click OnClickMusicSlider");
        Assert.True(Music);
        Assert.Equal(1, ValueOf("musicSlider"));
        Assert.Equal(1, Pref("Sound"));
        Do("click OnClickMusicSlider");
        Assert.False(Music);
        Assert.Equal(0, ValueOf("musicSlider"));
        Assert.Equal(0, Pref("Sound"));
    }

    [Fact]
    public void TheFirstMusicClickSwitchesTheRestoredSetting()
    {
        // The first click turns off the restored setting rather than setting it on again.
        Start("Menu", ("Sound", 1));
        Do("click OnClickMusicSlider");
        Assert.False(Music);
        Assert.Equal(0, Pref("Sound"));

        // Going to a level and back restores Sound 1 from the saved value, so the next click again
        // turns the music off.
        Do("click OnClickMusicSlider", "click OnClickLevel1Rural", "wait 0.1", "click OnClickMenu", "wait 0.1");
        Assert.True(Music);
        Do("click OnClickMusicSlider");
        Assert.False(Music);
        Assert.Equal(0, Pref("Sound"));
    }

    [Fact]
    public void M3_ScreensOpenAndCloseWithTheirAnimationsAndDelays()
    {
        Start("Menu");
        // The main menu fades out at once and hides after about a second, and then the mode screen
        // comes in.
        Do("click OnClickPlayMainMenu");
        Assert.Equal("MainMenuFadeOut", ClipOf("mainMenu"));
        Assert.False(On("playButton"));
        Do("wait 1.1");
        Assert.False(On("mainMenu"));
        Assert.True(On("modeScreen"));
        Assert.Equal("ModeScreenIn", ClipOf("modeScreen"));
        // Going back from the rural level screen plays the close clip and, after a second, returns
        // to the mode screen.
        Do("click OnClickRural", "wait 3.1", "click OnClickBackLevelSelection");
        Assert.Equal("LevelScreenCityOut", ClipOf("LevelScreenRural"));
        Do("wait 1.1");
        Assert.False(On("LevelScreenRural"));
        Assert.True(On("modeScreen"));
        Do("click OnClickBackEnvirnoment");
        Assert.True(On("mainMenu") && On("playButton"));
        Assert.Equal("MainMenuFadeIn", ClipOf("mainMenu"));
        Do("wait 1.6");
        Assert.False(On("modeScreen"));

        Do("click OnClickCharacterSelection");
        Assert.True(On("characterScreen") && !On("playButton"));
        Assert.Equal("CharacterScreenTransition", ClipOf("characterScreen"));
        Do("click OnClickBackCharacterSelection");
        Assert.Equal("CharacterScreenCloseTransition", ClipOf("characterScreen"));
        Assert.True(On("playButton"));

        // The settings screen disables the setting, rate and character buttons while it is open,
        // and closing it enables them again.
        Do("click OnClickSetting");
        Assert.True(On("settingScreen"));
        Assert.Equal("SettingTransition", ClipOf("settingScreen"));
        Assert.False(Pressable("settingButton") || Pressable("rateButton") || Pressable("CharacterButton"));
        Do("click OnClickCloseSettingScreen");
        Assert.Equal("SettingTransitionClose", ClipOf("settingScreen"));
        Assert.True(Pressable("settingButton") && Pressable("rateButton") && Pressable("CharacterButton"));
    }

    static bool Pressable(string name) => O(name).GetComponent<Button>().enabled;

    [Fact]
    public void M4_BuyingEachCarTakesItsPriceAndUnlocksIt()
    {
        // The four cars cost 3500 together, leaving 100 of 3600.
        Start("Menu", ("Coins", 3600));
        Do("click OnClickBuyCharacter2", "click OnClickBuyCharacter3", "click OnClickBuyCharacter4", "click OnClickBuyCharacter5");
        Assert.Equal(100, Pref("Coins"));
        // OnClickBuyCharacterN saves PlayerCar(N-1) and unlocks image N-2, which is why the loop
        // checks car and car - 1.
        for (int car = 1; car <= 4; car++)
        {
            Assert.Equal(1, Pref("PlayerCar" + car));
            Assert.False(On("charcterLockImages" + (car - 1)) || On("charcterBuyButton" + (car - 1)));
        }
    }

    [Fact]
    public void ACarIsNotBoughtWithTooFewCoinsOrTwice()
    {
        // Car 4 costs more than 999, and car 2 is already owned as PlayerCar1, so both clicks
        // leave the coins unchanged.
        Start("Menu", ("Coins", 999), ("PlayerCar1", 1));
        Do("click OnClickBuyCharacter4", "click OnClickBuyCharacter2");
        Assert.Equal(999, Pref("Coins"));
        Assert.Equal(0, Pref("PlayerCar3"));
        Assert.True(On("charcterLockImages2") && On("charcterBuyButton2"));
    }

    [Fact]
    public void M5_SelectingAnOwnedCarHighlightsItAndClosesTheCarScreen()
    {
        Start("Menu", ("PlayerCar4", 1));
        // Selecting car 5 saves 5 and highlights selectedText4; the car screen closes about a
        // second later.
        Do("click OnClickCharacterSelection", "click OnClickCharacter5");
        Assert.Equal(5, Pref("CharacterSelected"));
        Assert.True(On("selectedText4") && !On("selectedText0"));
        Do("wait 1.1");
        Assert.Equal("CharacterScreenCloseTransition", ClipOf("characterScreen"));
        Assert.True(On("mainMenu"));
        Do("click OnClickCharacter1");
        Assert.Equal(1, Pref("CharacterSelected"));
        Assert.True(On("selectedText0") && !On("selectedText4"));
    }

    [Fact]
    public void AnUnownedCarCannotBeSelected()
    {
        // Car 2 is not owned, so the selection stays 1 and the car screen stays open.
        Start("Menu", ("SelectedCar", 1));
        Do("click OnClickCharacterSelection", "click OnClickCharacter2", "wait 1.1");
        Assert.Equal(1, Pref("CharacterSelected"));
        Assert.True(On("selectedText0") && !On("selectedText1"));
        Assert.Equal("CharacterScreenTransition", ClipOf("characterScreen"));
    }

    [Fact]
    public void M6_CityModeWithNoCarLeadsToTheCarScreenAndWithACarToTheCityLevels()
    {
        Start("Menu");
        // With no car selected, city mode shows an error, and confirming it leads to the car
        // screen.
        Do("click OnClickPlayMainMenu", "wait 1.1", "click OnClickCity");
        Assert.True(On("errorLabel"));
        Do("click OnclickOkErrorLabel", "wait 1.6");
        Assert.False(On("errorLabel") || On("modeScreen"));
        Assert.True(On("characterScreen"));
        // After a car is chosen, city mode saves Mode 1 and opens the city level screen.
        Do("click OnClickCharacter1", "wait 1.1", "click OnClickPlayMainMenu", "wait 1.1", "click OnClickCity", "wait 2.6");
        Assert.Equal(1, Pref("Mode"));
        Assert.True(On("levelScreen") && !On("modeScreen"));
        Assert.Equal("LevelScreenCity", ClipOf("levelScreen"));
    }

    [Fact]
    public void M7_RuralModeOpensTheRuralLevelScreen()
    {
        Start("Menu");
        // Rural mode saves Mode 2 and opens its screen after the mode screen's exit, which plays
        // the city clip.
        Do("click OnClickPlayMainMenu", "wait 1.1", "click OnClickRural");
        Assert.Equal("ModeScreenOut", ClipOf("modeScreen"));
        Do("wait 3.1");
        Assert.Equal(2, Pref("Mode"));
        Assert.True(On("LevelScreenRural") && !On("modeScreen"));
        Assert.Equal("LevelScreenCity", ClipOf("LevelScreenRural"));
    }

    [Fact]
    public void M8_LevelButtonsLoadTheCityOrRuralSceneWithTheLevel()
    {
        Start("Menu", ("SelectedCar", 1));
        // A city level button loads Level1 with the one-based level saved and the matching
        // zero-based Levels object shown; a rural button loads Level2.
        Do("click OnClickLevel3", "wait 0.1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Pref("LevelSelected"));
        Assert.True(On("Levels2") && On("Character0"));
        Do("click OnClickMenu", "wait 0.1", "click OnClickLevel8Rural", "wait 0.1");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(8, Pref("LevelSelected"));
        Assert.True(On("Levels7"));
    }

    [Fact]
    public void M9_RateUsOpensTheStorePage()
    {
        Start("Menu");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.racinggame", Do("click OnClickRateUs"));
    }

    [Fact]
    public void M10_TheCoinShopScreensOpenAndClose()
    {
        Start("Menu");
        // The buy screen hides the buy and play buttons; its close clip plays for about a second
        // before everything is restored.
        Do("click OnClickPlusBuy");
        Assert.True(On("buyScreen") && !On("buyButton") && !On("playButton"));
        Assert.Equal("BuyScreen", ClipOf("buyScreen"));
        Do("click OnClickCrossBuyScreen");
        Assert.Equal("BuyScreenOut", ClipOf("buyScreen"));
        Assert.True(On("buyScreen"));
        Do("wait 1.1");
        Assert.True(!On("buyScreen") && On("buyButton") && On("mainMenu") && On("playButton"));
        Do("click OnClickPlusBuy", "click OnClickOkPurchaseScreen");
        Assert.True(!On("buyScreen") && !On("purchaseScreen") && On("buyButton") && On("playButton"));
        Assert.Equal("MainMenuFadeIn", ClipOf("mainMenu"));
    }

    [Fact]
    public void M11_TheStoreAnswersUnpaidAndNothingIsGiven()
    {
        Start("Menu", ("Coins", 5));
        // Without approval every store request fails, so three failures are printed and no coins
        // or ad removal are saved.
        string printed = Do("click CoinBought10000", "click RemoveAdds", "click BuySubscription");
        Assert.Equal(3, printed.Split("OnPurchaseFailed").Length - 1);
        Assert.Equal(5, Pref("Coins"));
        Assert.Equal(0, Pref("ShowAds"));
        Assert.False(On("purchaseScreen"));
    }

    [Fact]
    public void ApprovedPurchasesAddTheCoinsAndRemoveTheAds()
    {
        Start("Menu", ("Coins", 5));
        // With purchases approved, the coin product adds 1000 to the 5 coins and opens the
        // purchase screen; RemoveAdds saves ShowAds 1.
        UnityPurchasing.approve = true;
        Do("click OnClickPlusBuy", "click CoinBought10000");
        Assert.Equal(1005, Pref("Coins"));
        Assert.True(On("purchaseScreen"));
        Assert.Equal("BuyScreenOut", ClipOf("buyScreen"));
        Do("click RemoveAdds");
        Assert.Equal(1, Pref("ShowAds"));
        Assert.Contains("ProcessPurchase: PASS. Product: 'subscription'", Do("click BuySubscription"));
    }

    [Fact]
    public void PurchasesAreRestoredOnAppleDevicesOnly()
    {
        Start("Menu");
        Assert.Contains("Not supported on this platform", Do("click RestorePurchases"));
        // Restore runs only when the platform is set to an Apple device; otherwise it prints that
        // the platform is not supported.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: True", Do("click RestorePurchases"));
    }
}
