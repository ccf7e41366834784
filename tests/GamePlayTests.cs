/*
 * Exercises the gameplay scene through the Game base class's helpers. Each test seeds PlayerPrefs
 * or GameConstants, loads the scene or starts a level through the menu, drives the taxi onto named
 * objects and advances time with Wait. It then checks scene objects, UI text and saved
 * preferences. Preferences and mode are set before the scene loads, and the assertions expect the
 * loaded level to reflect them. The three static properties run Find again on every read, so they
 * follow the current Taxi and GamePlay objects even after a restart or level change.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : Game
{
    static RCC_CarControllerV3 Car => Find("Taxi").GetComponent<RCC_CarControllerV3>();

    /// <summary>
    /// True while the taxi's rigidbody is kinematic; the tests read it as the sign that the car is
    /// frozen, both during the objective screen and after parking.
    /// </summary>
    static bool Kinematic => Find("Taxi").GetComponent<Rigidbody>().isKinematic;

    static TimerScript Timer => Find("GamePlay").GetComponent<TimerScript>();

    [Fact]
    public void LevelStartsInTheSavedModeAndLevelWithATypedObjective()
    {
        // An unlock count of 2 for mode 0 is expected to place the taxi at Mode0Spawn2 and show
        // level 2's ReachPoint, so spawn and objective follow the saved count.
        PlayerPrefs.SetInt("UnlockedMode0Levels", 2);
        GameConstants.currentMode = 0;
        Load("_GamePlay");
        Assert.Equal(Find("Mode0Spawn2").transform.position, Find("Taxi").transform.position);
        Assert.True(Shown("Mode0Level2/ReachPoint"));
        // Play needs both the mission mode flag and an unlocked level count before it can reach
        // Mission2 through the menu.
        PlayerPrefs.SetInt("UnlockedMissionMode", 1);
        PlayerPrefs.SetInt("UnlockedMode3Levels", 2);
        Play("Mode3", "Mission2");
        Assert.Equal(Find("Mission2/Start").transform.position, Find("Taxi").transform.position);
        Assert.True(Kinematic);
        // The objective is typed out over time: at 0.5 s it shows only its opening and OK is still
        // hidden; by 3.5 s it holds missionsObjective[1], the entry for Mission2.
        Wait(0.5f);
        Assert.StartsWith("Today's", TextOf("ObjectiveText"));
        Assert.False(Shown("ObjectiveScreen/OK"));
        Wait(3);
        Assert.Equal(GameConstants.missionsObjective[1], TextOf("ObjectiveText"));
        // Closing the objective starts the timer and releases the frozen car.
        Click("OK");
        Assert.False(Shown("ObjectiveScreen"));
        Assert.False(Timer.stop);
        Assert.False(Kinematic);
    }

    [Fact]
    public void TimerCountsDownAndFailsTheLevelOnceAtZero()
    {
        // From 500 XP, running out of time is expected to leave 300, a single 200 XP penalty, even
        // though five seconds pass with the timer at zero.
        PlayerPrefs.SetInt("Total_XP", 500);
        Load("_GamePlay");
        Wait(1);
        Assert.Equal("88", TextOf("Canvas/Timer/TimeText"));
        // Setting timeVal to half a second brings the countdown to zero during the next Wait.
        Timer.timeVal = 0.5f;
        Wait(5);
        Assert.True(Shown("Canvas/FailScreen"));
        Assert.Equal(300, Pref("Total_XP"));
    }

    [Fact]
    public void ParkingFillsOnlyWhileStayingAndCompletesTheLevel()
    {
        Load("_GamePlay");
        Drive("ReachPoint");
        Wait(1);
        // After one second inside the reach point the meter is about half full, so filling it
        // takes about two seconds, in line with the 2.1 s wait below.
        Assert.InRange(Find("ParkingMeter").GetComponent<Image>().fillAmount, 0.45f, 0.55f);
        // Moving the taxi away for one frame hides the meter, so it only fills while the taxi
        // stays inside.
        Find("Taxi").transform.position = Vector3.zero;
        Engine.Frame();
        Assert.False(Shown("ParkingMeter"));
        Drive("ReachPoint");
        Wait(2.1f);
        // A full meter stops the engine, sets the handbrake to 1 and freezes the rigidbody; the
        // complete screen follows about two seconds later.
        Assert.False(Car.engineRunning);
        Assert.Equal(1, Car.handbrakeInput);
        Assert.True(Kinematic);
        Wait(2.1f);
        Assert.True(Shown("CompleteScreen"));
        // Completing level 1 raises the mode 0 unlock count to 2; the totals checked here are
        // those expected from a fresh profile.
        Assert.Equal(2, Pref("UnlockedMode0Levels"));
        Assert.Equal(500, Pref("Total_XP"));
        Assert.Equal(250, Pref("Total_Coins"));
    }

    [Fact]
    public void AHurdleBlinksAndFailsTheLevel()
    {
        PlayerPrefs.SetInt("Total_XP", 500);
        Load("_GamePlay");
        // Hitting the hurdle turns it Red and takes 200 XP at once (500 to 300). By 0.4 s it is
        // Grey again and the gameplay buttons are hidden. About four seconds later the fail screen
        // stops the engine, sets time scale 0 and pauses audio.
        Drive("Hurdle");
        Assert.Equal("Red", Find("Hurdle").GetComponent<Renderer>().material.name);
        Assert.Equal(300, Pref("Total_XP"));
        Wait(0.4f);
        Assert.Equal("Grey", Find("Hurdle").GetComponent<Renderer>().material.name);
        Assert.False(Shown("GPButtons"));
        Wait(4);
        Assert.True(Shown("FailScreen"));
        Assert.False(Car.engineRunning);
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void ABoxFailsOnceAndXPNeverGoesBelowZero()
    {
        PlayerPrefs.SetInt("Total_XP", 150);
        Load("_GamePlay");
        // Starting at 150, XP stays at 150 after the hit, while the collision is still logged.
        Drive("Box");
        Assert.Equal(150, Pref("Total_XP"));
        Assert.Contains("Collide With Hurdle", Log);
        // Leaving for a frame and driving into the box again must not log a second collision, so
        // the box fails the level only once.
        Find("Taxi").transform.position = Vector3.zero;
        Engine.Frame();
        Drive("Box");
        Assert.Single(Log.Split('\n'), l => l.Contains("Collide With Hurdle"));
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        Load("_GamePlay");
        Click("Pause");
        // Pause drops the time scale to near zero; Resume restores exactly 1.
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(Shown("PauseScreen"));
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseScreen"));
        // Restart must create a new GamePlayScript, checked by reference against the instance held
        // before.
        GamePlayScript first = GamePlayScript._instance;
        Click("Pause");
        Click("Restart");
        Assert.NotSame(first, GamePlayScript._instance);
        Assert.True(Shown("GamePlay"));
        Click("Pause");
        Click("Home");
        Assert.True(Shown("MainMenu"));
        // Leaving for the menu through Home saves AdsShow as 1.
        Assert.Equal(1, Pref("AdsShow"));
    }

    [Fact]
    public void NextLevelGoesOnAndTheLastLevelGoesToTheMenu()
    {
        // From level 4 of mode 0, NextLevel saves 5 and stays in gameplay. A second call from
        // level 5 returns to the main menu instead, so 5 acts as the last level of that mode.
        PlayerPrefs.SetInt("SelectedLevelMode0", 4);
        Load("_GamePlay");
        GamePlayScript._instance.NextLevel();
        Engine.Frame();
        Assert.Equal(5, Pref("SelectedLevelMode0"));
        Assert.True(Shown("GamePlay"));
        GamePlayScript._instance.NextLevel();
        Engine.Frame();
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("GamePlay"));
        PlayerPrefs.SetInt("UnlockedMissionMode", 1);
        // In mission mode NextLevel moves from Mission1 to Mission2 within a tenth of a second.
        Play("Mode3", "Mission1");
        GamePlayScript._instance.NextLevel();
        Wait(0.1f);
        Assert.True(Shown("Mission2"));
    }

    [Fact]
    public void RateScreenRatesOrCloses()
    {
        Load("_GamePlay");
        // Both buttons close the rate screen; only Rate opens the store page, seen through the
        // logged OpenURL call.
        GamePlayScript._instance.ShowRateScreen();
        Click("NotNow");
        Assert.False(Shown("RateScreen"));
        GamePlayScript._instance.ShowRateScreen();
        Click("Rate");
        Assert.False(Shown("RateScreen"));
        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.game", Log);
    }

    [Fact]
    public void FreeRidePicksUpDropsPaysAndSpawnsTheNextCustomer()
    {
        GameConstants.currentMode = 2;
        Load("_GamePlay");
        GameObject customer = Find("Customer");
        // Reaching the customer shows the parking meter. After seven seconds the customer is
        // parented to the taxi, the drop point is shown and its animation plays.
        Drive("Customer");
        Assert.True(Shown("ParkingMeter"));
        Wait(7);
        Assert.Same(Find("Taxi").transform, customer.transform.parent);
        Assert.True(Shown("ReachPoint"));
        Assert.Equal("mixamo.com", customer.GetComponent<Animation>().playing);
        Wait(4);
        // The customer's greeting is typed into ObjectiveText before OK is clicked.
        Assert.StartsWith("Hey! I am ", TextOf("ObjectiveText"));
        Click("OK");
        Drive("ReachPoint");
        Wait(8);
        // After the drop the customer object is destroyed, which Unity's bool conversion reports
        // as false. Coins land between 50 and 99, XP is 200, and a new Customer is shown.
        Assert.False(customer);
        Assert.InRange(Pref("Total_Coins"), 50, 99);
        Assert.Equal(200, Pref("Total_XP"));
        Assert.True(Shown("Customer"));
        Wait(1);
        // The next objective, without its trailing full stop, must appear inside the joined
        // completeTour entries.
        Assert.Contains(TextOf("ObjectiveText").TrimEnd('.'), string.Join("|", GameConstants.completeTour));
        SpawnHandler spawn = Find("SpawnHandler").GetComponent<SpawnHandler>();
        // Forty spawns, each followed by SpawnChrPointOff, must leave all four CustomerPoint
        // markers hidden every time.
        spawn.SpawnChrPointOff();
        for (int i = 0; i < 40; i++)
        {
            spawn.SpawnCharacter();
            spawn.SpawnChrPointOff();
            for (int k = 1; k <= 4; k++)
                Assert.False(Shown("CustomerPoint" + k));
        }
    }

    [Fact]
    public void AMissionCountsItsCustomersDownToComplete()
    {
        PlayerPrefs.SetInt("UnlockedMissionMode", 1);
        PlayerPrefs.SetInt("UnlockedMode3Levels", 2);
        Play("Mode3", "Mission2");
        Wait(4);
        Click("OK");
        // Mission2 starts with two customers. Each completed drop lowers missionCustomers by one
        // and shows the next customer, and the complete screen appears only once both are
        // delivered.
        Assert.Equal(2, Find("SpawnHandler").GetComponent<SpawnHandler>().missionCustomers);
        Drive("Mission2/Customer1");
        Wait(7);
        Assert.True(Shown("Mission2/Drop1"));
        Drive("Mission2/Drop1");
        Wait(8);
        Assert.Equal(1, Find("SpawnHandler").GetComponent<SpawnHandler>().missionCustomers);
        Assert.True(Shown("Mission2/Customer2"));
        Assert.False(Shown("CompleteScreen"));
        Drive("Mission2/Customer2");
        Wait(7);
        Drive("Mission2/Drop2");
        Wait(10);
        Assert.True(Shown("CompleteScreen"));
        // Finishing the mission from a fresh profile leaves 300 XP.
        Assert.Equal(300, Pref("Total_XP"));
    }

    [Fact]
    public void ADrivingTestShowsItsOwnObjective()
    {
        PlayerPrefs.SetInt("UnlockedDrivingTestMode", 1);
        PlayerPrefs.SetInt("UnlockedMode1Levels", 3);
        Play("Mode1", "Test3");
        // Test3 shows its finish marker and its objective is drivingtestObjective[2]. After OK the
        // timer stays stopped, unlike the mission objective above, where Timer.stop turns false.
        Assert.True(Shown("DrivingTest3/Finish"));
        Wait(4);
        Assert.Equal(GameConstants.drivingtestObjective[2], TextOf("ObjectiveText"));
        Click("OK");
        Assert.True(Timer.stop);
    }

    [Fact]
    public void CoinsAndXPFlashTheirAmountsAndTheBlackoutFades()
    {
        PlayerPrefs.SetInt("Total_XP", 500);
        Load("_GamePlay");
        // The coin and XP changes show as short flashes. The coins panel is hidden at first and
        // the amounts appear at 0.6 s. By 0.9 s the XP total reads 500 − 200 = 300, and by 2.1 s
        // the added-coins text is hidden again.
        GamePlayScript._instance.AddCoins(70);
        GamePlayScript._instance.MinusXP(200);
        Assert.False(Shown("Canvas/Coins"));
        Wait(0.6f);
        Assert.Equal("70", TextOf("Coins/Added"));
        Assert.Equal("-200", TextOf("XP/Minus"));
        Wait(0.3f);
        Assert.Equal("300", TextOf("XP/Total"));
        Wait(1.2f);
        Assert.False(Shown("Coins/Added"));
        // The blackout image reaches alpha 0 by 3.5 s and is deactivated by 4.1 s.
        Wait(1.4f);
        Assert.Equal(0, Find("Blackout").GetComponent<Image>().alpha);
        Wait(0.6f);
        Assert.False(Shown("Blackout"));
    }

    [Fact]
    public void PropsAndTrafficAnswerTheTaxi()
    {
        Load("_GamePlay");
        GameObject aiCar = Find("AICar");
        // An AI car holds still while the taxi is at it and moves again once the taxi is placed
        // far away.
        Drive("AICar");
        Vector3 stopped = aiCar.transform.position;
        Wait(0.5f);
        Assert.Equal(stopped, aiCar.transform.position);
        Find("Taxi").transform.position = new Vector3(500, 500, 500);
        Wait(0.5f);
        Assert.NotEqual(stopped, aiCar.transform.position);

        // The event trigger turns Walker1 from a path follower into a physics body: its tween is
        // cleared, the NavMeshAgent is off, its collider is solid and it moves with negative x
        // velocity.
        Drive("EventTrigger");
        GameObject walker = Find("Walker1");
        Assert.Null(walker.GetComponent<SWS.navMove>().tween);
        Assert.False(walker.GetComponent<NavMeshAgent>().enabled);
        Assert.False(walker.GetComponent<Collider>().isTrigger);
        Assert.True(walker.GetComponent<Rigidbody>().velocity.x < 0);

        // Driving into a prop turns it Red, swings Door to 90 degrees and scales the Sparks
        // particle settings.
        Drive("Prop");
        Assert.Equal("Red", Find("Prop").GetComponent<Renderer>().material.name);
        Assert.Equal(90, Find("Door").transform.eulerAngles.y);
        Assert.Equal("size x2, speed x2, lifetime x1.5", Find("Sparks").GetComponent<ParticleSystem>().main.ToString());

        // Scenes.held gives press and release callbacks for a GameObject. Holding Brake for 2.1 s
        // tilts it to 45 degrees, and 1.6 s after release it is back at 0, both checked to one
        // decimal place.
        Scenes.held[Find("Brake")].down();
        Wait(2.1f);
        Assert.Equal(45, Find("Brake").transform.eulerAngles.x, 1);
        Scenes.held[Find("Brake")].up();
        Wait(1.6f);
        Assert.Equal(0, Find("Brake").transform.eulerAngles.x, 1);

        // The input example draws its welcome label until UpArrow is pressed. Half a second later
        // nothing is drawn and InputDemo has moved forward along z.
        Assert.Contains("Label: Welcome to this customized input example", GUI.drawn);
        Engine.Press(KeyCode.UpArrow);
        Wait(0.5f);
        Assert.Empty(GUI.drawn);
        Assert.True(Find("InputDemo").transform.position.z > 0);
    }
}
