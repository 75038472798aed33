/*
 * Checks the menu scenes end to end. Each test seeds PlayerPrefs through Play.Start, which clears
 * every pref before restarting the program. It then drives the scene with text commands through
 * Play.Run and inspects scene objects, component fields and saved prefs. Run captures what the
 * commands print, so ads, links and quitting are asserted as substrings of that output. Prefs and
 * the scene are shared global state, so test parallelization is disabled for the assembly, and
 * each test relies on Start to begin clean.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void MenuStartReadsTheSavedScoreAndUnlocksTheLevelAfterAStarredOne()
    {
        // Two stars on level 1 are expected to open level 2, whose pref reads 0, while level 3
        // stays at -1.
        Start("scores=300;levelStars1=2");
        Assert.Equal("Score: 300", Text("ScoreText"));
        // The saved scores pref feeds both the score label and the garage's money field.
        Assert.Equal(300, Get<menuController>("Garage").money);
        Assert.Equal(0, Pref("levelStars2"));
        Assert.Equal(-1, Pref("levelStars3"));
    }

    [Fact]
    public void SoundSliderDrivesVolumeAndFlagAndTheButtonShowsAnAd()
    {
        Start();
        // Setting the slider to zero is expected to turn the sound pref off and swap the button
        // sprite with no wait.
        Run("set SoundSlider Slider.value 0");
        Assert.Equal(0, Pref("sound"));
        Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);
        // A nonzero value needs the wait before the pref reads 1 and the listener volume reads the
        // slider's 0.4.
        Run("set SoundSlider Slider.value 0.4", "wait 0.1");
        Assert.Equal(1, Pref("sound"));
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Contains("Interstitial ad shown", Run("Canvas btnSoundOnOff"));
        Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);
    }

    [Fact]
    public void StartAsksForSteeringThenListsLevelsWithStarsAndLocks()
    {
        Start("levelStars1=2");
        // The first Start press only opens the steering choice. Picking WheelSteer and pressing
        // Start again leads to the level list.
        Run("Canvas btnStart");
        Assert.True(Active("SteerControl"));
        Run("Canvas WheelSteer", "Canvas btnStart");
        Assert.True(Active("Levels"));
        Assert.False(Active("MainMenu"));
        // Level 1 was seeded with 2 stars, so its second star shows and its third does not.
        Assert.True(Active("Level1Star2"));
        Assert.False(Active("Level1Star3"));
        Assert.True(Get<Button>("Level2").interactable);
        Assert.False(Get<Button>("Level3").interactable);
        Assert.True(Active("Level3Lock"));
        // Choosing level 2 loads the Game scene and saves 2 as levelCurrent.
        Run("Canvas btnLevel 2");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(2, Pref("levelCurrent"));
    }

    [Fact]
    public void OptionsPopupLinkQuitAndClickSound()
    {
        Start();
        // All four commands run in one Run call, so their printed lines land in one log that is
        // searched for both the link and the quit message.
        string log = Run("Canvas btnOptionsOnOff true", "Canvas OpenGameURL http://localhost/", "Canvas btnQuit", "Canvas soundPlay Canvas");
        Assert.True(Active("Options"));
        Assert.False(Active("MainMenu"));
        Assert.Contains("OpenURL http://localhost/", log);
        Assert.Contains("Quit", log);
        Assert.True(Get<AudioSource>("Canvas").isPlaying);
        // Passing false closes Options and brings MainMenu back.
        Run("Canvas btnOptionsOnOff false");
        Assert.True(Active("MainMenu"));
    }

    [Fact]
    public void GarageBrowsesBuysUpgradesAndPlays()
    {
        Start("scores=1000");
        menuController garage = Get<menuController>("Garage");
        // Stepping back from bike 0 wraps to bike 3. Two more steps at 74 give bike 2, then bike
        // 1, the model that gets bought.
        Run("Garage _ChangePlane -1");
        Assert.True(Active("Bike3"));
        Assert.False(Active("Bike0"));
        Assert.Contains("Interstitial ad shown", Run("Garage _ChangePlane -1", "Garage _ChangePlane -1", "Garage _Buy"));
        // 1000 minus a price of 500 leaves 500. The purchase also saves ownership and selects
        // model 1.
        Assert.Equal(500, garage.money);
        Assert.Equal(1, Pref("boughtModel_1"));
        Assert.Equal(1, Pref("idPlane"));
        // After the wait, the first speed upgrade prints an ad and costs 200, taking money from
        // 500 to 300. The next upgrade prints none.
        Assert.Contains("Interstitial ad shown", Run("wait 121", "Garage UpgradeButton speed"));
        Assert.Equal(300, garage.money);
        Assert.DoesNotContain("ad shown", Run("Garage UpgradeButton speed"));
        // After the second upgrade, the saved scores pref reads 0 and bike1_speed reads 3.
        Assert.Equal(0, Pref("scores"));
        Assert.Equal(3, Pref("bike1_speed"));
        // Stepping forward to the unbought bike 2 and exiting the shop returns the display to bike
        // 1.
        Run("Garage SetSelectInAnimator true 1", "Garage _ChangePlane 1", "Garage _ExitShop");
        Assert.True(Get<Animator>("Bike1").GetBool("select"));
        Assert.True(Active("Bike1"));
        Assert.False(Active("Bike2"));
        // _Play 2 saves raceId 2 and loads scene index 1.
        Run("Garage _Play 2");
        Assert.Equal(2, Pref("raceId"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void RewardedAdAdds500AndGivesTheButtonBack()
    {
        Start("scores=100");
        Run("RewardButton OnClick");
        Assert.True(Active("Loading"));
        Assert.False(Get<Button>("RewardButton").interactable);
        // After the wait, the reward adds 500, so 100 becomes 600, and the button and loading
        // panel are restored.
        Run("wait 1.6");
        Assert.Equal(600, Get<menuController>("Garage").money);
        Assert.False(Active("Loading"));
        Assert.True(Get<Button>("RewardButton").interactable);
    }

    [Fact]
    public void TruckShopSellsInOrderUpgradesByCarAndSaves()
    {
        // The truck shop reads its money from the MONEY pref, not from scores.
        Start("MONEY=2000");
        Run("TruckShop BuyCar", "TruckShop selectCar 1", "TruckShop BuyCar", "TruckShop UpgradeStat hp");
        // Two purchases and one hp upgrade take 2000 down to 950.
        Assert.Equal(950, Get<ShopManager>("TruckShop").money);
        Assert.Equal(1, Get<carStatsBox>("KRAZ").CarHpMaxLvl);
        Run("TruckShop selectCar 1");
        Assert.Equal("375", Text("HpPrice"));
        Run("TruckShop shopExit");
        Assert.Equal(1, Pref("idSelected"));
        Assert.Equal(2, Pref("BOUGHT_CARS"));
        // Calling Program.Start directly skips Play.Start's DeleteAll, so the reload shows what
        // shopExit saved.
        Program.Start();
        ShopManager shop = Get<ShopManager>("TruckShop");
        Assert.True(shop.carBox[1].bought);
        Assert.Equal(950, shop.money);
        Assert.Equal(1, shop.carStats[1].CarHpMaxLvl);
    }

    [Fact]
    public void SavedBikeIsTheOneShown()
    {
        // Both the saved selection and its ownership flag are seeded.
        Start("idPlane=2;boughtModel_2=1");
        Assert.True(Active("Bike2"));
        Assert.False(Active("Bike0"));
    }

    [Fact]
    public void SavedAndClickedSoundChoicesHold()
    {
        Start("sound=0");
        // A saved sound=0 still reads 0 after the wait, and the volume is 0. Each click after that
        // toggles the pref.
        Run("wait 0.1");
        Assert.Equal(0, Pref("sound"));
        Assert.Equal(0f, AudioListener.volume);
        Run("Canvas btnSoundOnOff", "wait 0.1");
        Assert.Equal(1, Pref("sound"));
        Run("Canvas btnSoundOnOff", "wait 0.1");
        Assert.Equal(0, Pref("sound"));
        Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);
    }
}

public class ShopRuleTests
{
    [Fact]
    public void BuyingWithoutEnoughMoneyChangesNothing()
    {
        Start("scores=100;MONEY=500");
        // 100 is below model 1's price of 500 from the garage test, so neither money nor ownership
        // changes.
        Run("Garage _ChangePlane 1", "Garage _Buy");
        Assert.Equal(100, Get<menuController>("Garage").money);
        Assert.False(Get<menuController>("Garage").boughtModels[1]);
        Run("TruckShop BuyCar", "TruckShop selectCar 1", "TruckShop BuyCar");
        Assert.Equal(500, Get<ShopManager>("TruckShop").money);
        Assert.False(Get<ShopManager>("TruckShop").carBox[1].bought);
    }

    [Fact]
    public void LockedTruckCannotBeBoughtOrSelected()
    {
        Start("MONEY=5000;BOUGHT_CARS=1");
        // With BOUGHT_CARS=1, car 2 shows as LOCKED. Buying it spends nothing and leaves
        // idStartCar at 0.
        Run("TruckShop selectCar 2", "TruckShop BuyCar");
        ShopManager shop = Get<ShopManager>("TruckShop");
        Assert.Equal("LOCKED", Text("TruckCost"));
        Assert.True(Active("Lock"));
        Assert.False(shop.carBox[2].bought);
        Assert.Equal(0, shop.idStartCar);
        Assert.Equal(5000, shop.money);
    }

    [Fact]
    public void UpgradeAtItsCapChangesNothing()
    {
        // bike0_speed=5 and ZIL_HP=10 act as caps here: money stays at 5000 and the speed price is
        // hidden.
        Start("scores=5000;bike0_speed=5;MONEY=5000;BOUGHT_CARS=1;ZIL_HP=10");
        Run("Garage UpgradeButton speed", "TruckShop UpgradeStat hp");
        Assert.Equal(5000, Get<menuController>("Garage").money);
        Assert.False(Active("SpeedPrice"));
        Assert.Equal(5000, Get<ShopManager>("TruckShop").money);
        Assert.Equal(10, Get<carStatsBox>("ZIL").CarHpMaxLvl);
    }

    [Fact]
    public void UnownedModelsShowNoUpgradePriceAndTakeNoTruckUpgrade()
    {
        Start("MONEY=5000");
        // Model 1 is unbought, so no speed price shows. With only MONEY seeded, the hp upgrade
        // leaves ZIL at level 0 and money unchanged.
        Run("Garage _ChangePlane 1", "TruckShop UpgradeStat hp");
        Assert.False(Active("SpeedPrice"));
        Assert.Equal(5000, Get<ShopManager>("TruckShop").money);
        Assert.Equal(0, Get<carStatsBox>("ZIL").CarHpMaxLvl);
    }
}
