/*
 * xUnit scenarios for the game. Each test first calls Start, sometimes with saved preferences
 * written as semicolon-separated key=value pairs. It then passes command strings to Run, each
 * naming an object and an action such as a button, a key, a wait in seconds, a field set, a
 * trigger enter, stay or exit, or a hit with a velocity vector. It checks the outcome with Active,
 * Get<T>, Pref, Text and Host.Find. GameTests follows a round from level start through driving,
 * damage and scoring to the win or lose screens, and GameRuleTests pins the edge cases.
 */
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void GameStartsTheSavedTruckWithItsStatsAndTheMissionText()
    {
        // The preferences are set before btnLevel starts the round. Id 1 then brings up KRAZ
        // instead of ZIL, and KRAZ_HP=2 appears as HpMax 18.
        Start("idSelected=1;KRAZ_HP=2");
        Run("Canvas btnLevel 1");
        Assert.True(Active("KRAZ"));
        Assert.False(Active("ZIL"));
        Assert.Equal(18, Get<carStatsBox>("KRAZ").HpMax);
        Assert.Equal(150f, Get<RMCRealisticMotorcycleController>("KRAZ").EngineTorque);
        Assert.Contains("Chekpoints", Text("MissText"));
        Assert.Equal("KRAZ", Get<RCCCarCamera>("MainCamera").playerCar.name);
        // The mission text is shown at start and is gone once 4.1 seconds have passed.
        Run("wait 4.1");
        Assert.False(Active("MissText"));
        // Cam moves the truck and camera to fixed positions and disables the follow camera, and
        // CamReset enables it again.
        Run("GameManager Cam");
        Assert.Equal(20f, Host.Find("KRAZ").transform.position.z);
        Assert.Equal(5f, Host.Find("MainCamera").transform.position.x);
        Assert.False(Get<RCCCarCamera>("MainCamera").enabled);
        Run("GameManager CamReset");
        Assert.True(Get<RCCCarCamera>("MainCamera").enabled);
    }

    [Fact]
    public void RoundPausesOpensTheShopAndEndsWonOrLost()
    {
        // Starting with 50 saved points makes the totals traceable. A win with 250 points on the
        // level leaves 50 + 250 = 300.
        Start("scores=50");
        Run("Canvas btnLevel 1", "Canvas btnPauseOnOff true");
        Assert.True(Active("Pause"));
        Assert.Equal(0f, Time.timeScale);
        Run("Canvas btnPauseOnOff false", "Canvas btnShopOnOff true");
        Assert.True(Active("Shop"));
        // Alpha0 ends the round in a loss, shown by the Lose panel.
        Run("Canvas btnShopOnOff false", "key Alpha0");
        Assert.True(Active("Lose"));
        // 250 points earns two of three stars, records them for level 1 and opens level 2.
        Run("Canvas btnRestart", "set Canvas tgGame.scoresOnCurrentLevel 250", "Canvas Win");
        Assert.True(Active("StarOn2"));
        Assert.False(Active("StarOn3"));
        Assert.Equal(2, Pref("levelStars1"));
        Assert.Equal(2, Pref("levelOpened"));
        Assert.Equal(300, Pref("scores"));
        // After a restart, Alpha2 brings up Win within 2.1 seconds and adds 85 to the saved 300,
        // giving 385. The game stays frozen at timeScale 0 on that screen.
        Run("Canvas btnRestart", "key Alpha2", "wait 2.1");
        Assert.True(Active("Win"));
        Assert.False(Active("StarOn3"));
        Assert.Equal(385, Pref("scores"));
        Assert.Equal(0f, Time.timeScale);
        Run("Canvas btnNextLevel");
        Assert.Equal(2, Pref("levelCurrent"));
    }

    [Fact]
    public void WinWithStarsStarsTheLevelWon()
    {
        Start();
        // Alpha3 wins level 1 with all three stars, while level 2, never played, still reads -1.
        Run("Canvas btnLevel 1", "key Alpha3");
        Assert.Equal(3, Pref("levelStars1"));
        Assert.Equal(-1, Pref("levelStars2"));
    }

    [Fact]
    public void TruckBurnsFuelMeetsWaterZonesAndMud()
    {
        Start();
        // A yaw of 90 degrees points the truck's forward along +x. After a second of driving it
        // therefore moves along x with no z velocity.
        Run("Canvas btnLevel 1", "set ZIL Transform.localEulerAngles 0,90,0", "wait 1");
        Assert.True(Get<Rigidbody>("ZIL").velocity.x > 0.1f);
        Assert.Equal(0f, Get<Rigidbody>("ZIL").velocity.z, 3);
        // Water drops health to 0. Leaving the shop and fuel zones hides their buttons and shows
        // the shop zone's mesh again.
        Run("enter ZIL Water", "exit ZIL shop", "set ZIL carStatsBox.FuelCurrent 5", "exit ZIL fuel");
        Assert.Equal(0f, Get<carStatsBox>("ZIL").HpCurrent);
        Assert.False(Active("ShopButton"));
        Assert.True(Get<MeshRenderer>("ShopZone").enabled);
        Assert.False(Active("ZILFuelButton"));
        // Mud contact is counted per wheel, so two enters and one exit leave a count of 1.
        Run("enter ZIL/Wheels/WheelRL Mud", "enter ZIL/Wheels/WheelRR Mud", "exit ZIL/Wheels/WheelRR Mud");
        Assert.Equal(1, Get<carStatsBox>("ZIL").whiilInMud);
        // 33.34 m/s is 33.34 × 3.6 = 120.02 km/h. The asserts place the Lose panel after 4 seconds
        // and by 5.5.
        Run("set ZIL Rigidbody.velocity 0,0,33.34", "wait 4");
        Assert.False(Active("Lose"));
        Run("wait 1.5");
        Assert.True(Active("Lose"));
    }

    [Fact]
    public void RiderAnimatorAndWheelsFollowTheDriving()
    {
        Start();
        Run("Canvas btnLevel 1", "set ZIL Rigidbody.velocity 0,0,10", "set ZIL RCCCarControllerV2.steerInput 0.5", "set ZIL RCCCarControllerV2.brakeInput 1");
        Animator rider = Get<Animator>("ZIL/Rider");
        // 10 m/s along z gives 10 × 3.6 = 36 km/h, the unit the vehicle controllers report speed
        // in.
        Assert.InRange(rider.GetFloat("Speed"), 36f, 37f);
        Assert.True(rider.GetBool("NeedRight"));
        Assert.True(rider.GetBool("Break"));
        Assert.False(rider.GetBool("Stand"));
        // Wheel spin is read from the rear wheel's local x angle, which must have turned to
        // between 10 and 60 degrees.
        Assert.InRange(Host.Find("ZIL/Wheels/WheelRL").transform.localEulerAngles.x, 10f, 60f);
    }

    [Fact]
    public void HardHitThrowsTheRiderAndASecondLaterRestoresHim()
    {
        Start();
        // A hit of magnitude 120 throws the rider. The ragdoll bodies gain velocity and gravity,
        // and the animator and car control switch off. GameRuleTests shows that 59 is below the
        // threshold.
        Run("Canvas btnLevel 1", "hit ZIL 0,0,-120");
        Assert.Equal(1f, Get<Rigidbody>("ZIL/Rider/Hips").velocity.z);
        Assert.True(Get<Rigidbody>("ZIL/Rider/Head").useGravity);
        Assert.False(Get<Animator>("ZIL/Rider").enabled);
        Assert.False(Get<RCCCarControllerV2>("ZIL").canControl);
        // 1.1 seconds later all of these are restored.
        Run("wait 1.1");
        Assert.Equal(0f, Get<Rigidbody>("ZIL/Rider/Hips").velocity.z);
        Assert.False(Get<Rigidbody>("ZIL/Rider/Head").useGravity);
        Assert.True(Get<Animator>("ZIL/Rider").enabled);
        Assert.True(Get<RCCCarControllerV2>("ZIL").canControl);
    }

    [Fact]
    public void TruckOnItsSideForThreeSecondsIsSetUpright()
    {
        Start();
        // The truck sits at y 50, clear of the ground. After 3.2 seconds on its side it stands
        // upright, keeps its 30-degree heading and is lifted by 1. GameRuleTests shows that 2.5
        // seconds is too short.
        Run("Canvas btnLevel 1", "set ZIL Transform.position 0,50,0", "set ZIL Transform.localEulerAngles 0,30,90", "wait 3.2");
        Transform truck = Host.Find("ZIL").transform;
        Assert.Equal(0f, truck.eulerAngles.z);
        Assert.Equal(30f, truck.eulerAngles.y, 3);
        Assert.Equal(51f, truck.position.y);
    }

    [Fact]
    public void HitsScoreWithCheckpointBonusAndFreeRideMultiplier()
    {
        Start();
        // A hit of 27.9 plus a hit of 5 on a CheckPoint gives 4 points. With btnLevel -1 the same
        // 27.9 hit alone gives 10.
        Run("Canvas btnLevel 1", "hit ZIL 0,0,27.9", "hit ZIL 0,0,5 CheckPoint");
        Assert.Equal(4, Get<tgGame>("Canvas").scoresOnCurrentLevel);
        Run("Canvas btnLevel -1", "hit ZIL 0,0,27.9");
        Assert.Equal(10, Get<tgGame>("Canvas").scoresOnCurrentLevel);
    }

    [Fact]
    public void FollowCameraTrailsTheTruckAndClipsAtTheWall()
    {
        Start();
        // With the truck at z 20, the camera settles about 12 units behind, at z 8. With the truck
        // moved to x 50, z 0, the camera stops at z -9.5 at the wall.
        Run("Canvas btnLevel 1", "set ZIL Transform.position 0,1,20", "wait 2");
        Assert.Equal(8f, Host.Find("BikeCamera").transform.position.z, 1);
        Run("set ZIL Transform.position 50,1,0", "wait 2");
        Assert.Equal(-9.5f, Host.Find("BikeCamera").transform.position.z, 1);
    }

    [Fact]
    public void TiltLevelsOutOverGround()
    {
        Start();
        // A 30-degree roll is pulled back toward level within a second but not fully, ending
        // between 0.5 and 10 degrees.
        Run("Canvas btnLevel 1", "set ZIL Transform.localEulerAngles 0,0,30", "wait 1");
        Assert.InRange(Host.Find("ZIL").transform.localEulerAngles.z, 0.5f, 10f);
    }

    [Fact]
    public void MudBrakesTheRearWheelsDownAndReleasesThem()
    {
        Start();
        // 8.3333 m/s is 30 km/h, and at that speed mud brakes the rear wheel with about 83. At 0.5
        // m/s, which is 1.8 km/h, the brake drops to 0.
        Run("Canvas btnLevel 1", "set ZIL Rigidbody.velocity 0,0,8.3333", "stay ZIL/Wheels/WheelRL Mud");
        Assert.InRange(Get<WheelCollider>("ZIL/Wheels/WheelRL").brakeTorque, 82f, 84f);
        Run("set ZIL Rigidbody.velocity 0,0,0.5", "stay ZIL/Wheels/WheelRL Mud");
        Assert.Equal(0f, Get<WheelCollider>("ZIL/Wheels/WheelRL").brakeTorque);
    }

    [Fact]
    public void ArrowSignAndCoinTurn()
    {
        Start();
        Run("Canvas btnLevel 1", "wait 0.1");
        // The coin turns 30 degrees per 0.1 s, so the expected angle is wrapped with % 360.
        Assert.Equal(-0.316f, Host.Find("Arrow").transform.forward.x, 2);
        Assert.True(Host.Find("Sign").transform.forward.z < -0.9f);
        float coin = Host.Find("Coin").transform.localEulerAngles.z;
        Run("wait 0.1");
        Assert.Equal((coin + 30) % 360, Host.Find("Coin").transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void HealthBarFillsWithinItsBounds()
    {
        Start();
        Run("Canvas btnLevel 1", "HealthBar Set 30");
        // Set 30 fills 0.3, so the bar spans 0 to 100. Add 100 stops at 100, and Add -150 stops at
        // 0.
        Assert.Equal(0.3f, Get<UnityEngine.UI.Image>("HealthBar").fillAmount);
        Run("HealthBar Add 100");
        Assert.Equal(100, Get<tgBar>("HealthBar").current);
        Run("HealthBar Add -150");
        Assert.Equal(0f, Get<UnityEngine.UI.Image>("HealthBar").fillAmount);
    }
}

public class GameRuleTests
{
    [Fact]
    public void NextOnTheLastLevelReplaysIt()
    {
        Start();
        // On level 6, btnNextLevel keeps levelCurrent at 6 and reloads the Game scene.
        Run("Canvas btnLevel 6", "Canvas btnNextLevel");
        Assert.Equal(6, Pref("levelCurrent"));
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void HitBelowMinVelocityKeepsTheRiderOn()
    {
        Start();
        // A hit of magnitude 59 leaves the animator running and the ragdoll without gravity.
        Run("Canvas btnLevel 1", "hit ZIL 0,0,-59");
        Assert.True(Get<Animator>("ZIL/Rider").enabled);
        Assert.False(Get<Rigidbody>("ZIL/Rider/Hips").useGravity);
    }

    [Fact]
    public void TiltShorterThanRespawnTimeIsLeftAlone()
    {
        Start();
        Run("Canvas btnLevel 1", "set ZIL Transform.position 0,50,0", "set ZIL Transform.localEulerAngles 0,0,90", "wait 2.5");
        Assert.Equal(90f, Host.Find("ZIL").transform.eulerAngles.z, 2);
        Assert.Equal(50f, Host.Find("ZIL").transform.position.y);
    }
}
