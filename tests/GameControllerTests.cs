/*
 * Drives the game controller by starting a fresh city with Play.Start, sending named commands
 * through Program.Control and advancing time with Host.Run or Host.Step. It then reads scene
 * objects and the statics on GameControllerScript, PlayerScript, ArrowScript and RadarScript. The
 * tests cover waypoints with their mission text, arrow and radar; house talks and the return to
 * the city; save and reload; game over; menu labels per language; and the swap of menu and game
 * canvases. Tests that reload scene 0 with Host.LoadScene check which state carries into the new
 * run and which starts fresh. Each test ends by requiring Host.Errors to be empty.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameControllerTests
{
    [Fact]
    public void MissionTextArrowAndRadarFollowTheNextWayPoint()
    {
        Play.Start();
        // The first second lets the city settle before any command is sent.
        Host.Run(1f);

        // Jumps the mission straight to waypoint 2; the half second that follows lets the text,
        // the arrow, the radar and the map marker catch up.
        Program.Control("GameController SetNextWayPoint 2");
        Host.Run(0.5f);

        // Waypoint 2 pairs with Mission4String, and index 0 is the text for language 0, the one in
        // use after Play.Start.
        Assert.Equal(TalkigsScript.Mission4String[0], Play.Get<Text>("MissionText").text);
        // Only the current waypoint's target is active, so target 0 goes off when target 2 comes
        // on.
        Assert.False(Play.Object("MissionTarget0").activeSelf);
        Assert.True(Play.Object("MissionTarget2").activeSelf);
        Assert.Equal(2, ArrowScript.currentWayPoint);
        // The radar's second tracked entry is a child of the active target; the house test shows
        // the first entry is the car's radar point.
        Assert.Equal("MissionTarget2", RadarScript.trackedObjects[1].transform.parent.name);
        Vector3 mapTarget = Play.Object("MapTargetMarker").transform.position;
        // The map marker sits 100 above the target, so the next check flattens its height to 0:
        // the marker at (-48, 100, -28) stands over a target at (-48, 0, -28).
        Assert.Equal(new Vector3(-48f, 100f, -28f), mapTarget);
        Assert.Equal(Play.Object("MissionTarget2").transform.position, new Vector3(mapTarget.x, 0f, mapTarget.z));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AHouseTalkWithoutExitDoorEndsBackInTheCityWithTheNextWayPoint()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        GameObject door = Play.Object("DoorHouse1");

        // Setting the player on the door's position starts House1's talk. One second later the
        // house is shown, the city is hidden, the walk stick is disabled and the camera sits at
        // the house's CameraPoint1.
        player.transform.position = door.transform.position;
        Host.Run(1f);

        Assert.True(Play.Object("House1").activeSelf);
        Assert.False(Play.Object("City").activeSelf);
        Assert.False(Play.Get<ETCJoystick>("JoystickWalk").enabled);
        Assert.Equal(Play.Object("House1").transform.Find("CameraPoint1").position, Play.Object("Camera").transform.position);

        // Four more seconds let the talk finish. With no exit door the game returns to the city by
        // itself, at waypoint 2, with the player at the door's PointIn child and the stick enabled
        // again.
        Host.Run(4f);

        Assert.Equal(2, GameControllerScript._currentWayPoint);
        Assert.Equal(TalkigsScript.Mission4String[0], Play.Get<Text>("MissionText").text);
        Assert.True(Play.Object("City").activeSelf);
        Assert.False(Play.Object("House1").activeSelf);
        Assert.Equal(door.transform.Find("PointIn").position, player.transform.position);
        Assert.True(Play.Get<ETCJoystick>("JoystickWalk").enabled);
        Assert.Equal("CarRadarPoint", RadarScript.trackedObjects[0].name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AHouseTalkWithExitDoorKeepsThePlayerInsideUntilTheExitDoor()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");

        // House2's talk moves to waypoint 3 and the Mission5 text but leaves the player inside
        // with the walk stick enabled, so the player can walk to the exit door.
        player.transform.position = Play.Object("DoorHouse2").transform.position;
        Host.Run(5f);

        Assert.Equal(3, GameControllerScript._currentWayPoint);
        Assert.Equal(TalkigsScript.Mission5String[0], Play.Get<Text>("MissionText").text);
        Assert.True(Play.Object("House2").activeSelf);
        Assert.False(Play.Object("City").activeSelf);
        Assert.True(Play.Get<ETCJoystick>("JoystickWalk").enabled);

        // Stepping onto DoorHouseExit4 ends the stay: waypoint 4, the city back and House2 hidden.
        player.transform.position = Play.Object("DoorHouseExit4").transform.position;
        Host.Run(0.5f);

        Assert.Equal(4, GameControllerScript._currentWayPoint);
        Assert.True(Play.Object("City").activeSelf);
        Assert.False(Play.Object("House2").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASavedGameComesBackWithItsMoneyAndPlayTime()
    {
        Play.Start();
        // Thirty seconds of play before saving give the save a play time that can be told apart
        // from the time after the reload.
        Host.Run(30f);
        // Gives the player 250 so the money text can be checked after the reload.
        Play.Get<PlayerScript>("MainPlayer").UpdateTextMoney(250, false);

        Program.Control("GameController SaveGame true");
        // The bytes of the save file are kept because the next Play.Start gives a fresh run;
        // writing them back afterwards lets the reload read this save.
        string save = Application.persistentDataPath + "/savedGamesgta1.gd";
        Assert.True(File.Exists(save));
        byte[] saved = File.ReadAllBytes(save);

        // The next run of the game: fresh statics, the save file back in its folder.
        Play.Start();
        // The folder is created first, since File.WriteAllBytes throws if the directory is
        // missing.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(save, saved);
        // Loading scene 0 again is the new run that reads the save.
        Host.LoadScene(0);
        Host.Run(5f);

        Assert.Equal("$ 250", Play.Get<Text>("MoneyText").text);
        // A time well past the 5 s run since the reload shows that the saved play time was carried
        // over.
        Assert.Equal("00:34", Play.Get<Text>("TimeText").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AfterGameOverTheReloadedCityStartsAFreshGame()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        // Walking onto the bat pickup gives the bat. Money 250 and waypoint 5 are set as well, so
        // the game over can be seen to reset each of them.
        player.transform.position = Play.Object("BatPickup").transform.position;
        Host.Run(0.5f);
        player.GetComponent<PlayerScript>().UpdateTextMoney(250, false);
        Program.Control("GameController SetNextWayPoint 5");
        Assert.True(PlayerScript._IsGotBat);

        // Game over followed by a reload of scene 0 must start from scratch: money 0, the first
        // mission's text, no bat and health 100.
        GameControllerScript.SetGameOver(true);
        Host.LoadScene(0);
        Host.Run(1f);

        Assert.Equal("$ 0", Play.Get<Text>("MoneyText").text);
        Assert.Equal(TalkigsScript.Mission1String[0], Play.Get<Text>("MissionText").text);
        Assert.False(PlayerScript._IsGotBat);
        Assert.Equal(100, PlayerScript.currentHealth);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EveryMenuIsLabelledInRussianWhenTheLanguageIsRussian()
    {
        Play.Start();
        Host.Run(1f);
        // Language index 1 and disabled ads are set straight on the statics before any menu fills
        // its labels.
        GameControllerScript._currentLang = 1;
        GameControllerScript._IsAdsDisabled = true;

        string[] menus = { "MainMenu", "OptionsMenu", "SelectLanguageMenu", "ShopMenu", "DeleteGameYesNoMenu",
            "HospitalYesNoMenu", "PizzaYesNoMenu", "GasStationYesNoMenu", "MapMenu" };
        foreach (string menu in menus)
        {
            // Each menu named in the list fills its own Text labels when sent SetText.
            Program.Control(menu + " SetText");
        }

        // Each row pairs a Text object's name with the string array that holds its label in every
        // language. Several labels share one array, such as ReturnString, YesString and NoString.
        object[,] labels =
        {
            { "MainMenuTitle", TalkigsScript.GameMenuString }, { "PlayGameText", TalkigsScript.PlayGameString },
            { "OptionsText", TalkigsScript.OptionsString }, { "ExitGameText", TalkigsScript.ExitGameString },
            { "MapGameText", TalkigsScript.MapGameString },
            { "OptionsTitle", TalkigsScript.GameMenuOptionsString }, { "LanguageText", TalkigsScript.LanguageString },
            { "DeleteGameText", TalkigsScript.DeleteGameString }, { "OptionsReturnText", TalkigsScript.ReturnString },
            { "SelectLanguageTitle", TalkigsScript.GameLanguageString }, { "LangEngText", TalkigsScript.GameLanguageEngString },
            { "LangRusText", TalkigsScript.GameLanguageRusString }, { "LangEspText", TalkigsScript.GameLanguageEspString },
            { "SelectLanguageReturnText", TalkigsScript.ReturnString },
            { "ShopTitle", TalkigsScript.GameMenuOptionsString }, { "RestoreText", TalkigsScript.GameRestorePurchasesString },
            { "ShopReturnText", TalkigsScript.ReturnString },
            { "DeleteGameTitle", TalkigsScript.DeleteGameString }, { "DeleteGameYesText", TalkigsScript.YesString },
            { "DeleteGameNoText", TalkigsScript.NoString },
            { "HospitalTitle", TalkigsScript.HospitalCureAskString }, { "HospitalYesText", TalkigsScript.YesString },
            { "HospitalNoText", TalkigsScript.NoString },
            { "PizzaTitle", TalkigsScript.PizzaEatAskString }, { "PizzaYesText", TalkigsScript.YesString },
            { "PizzaNoText", TalkigsScript.NoString },
            { "GasStationTitle", TalkigsScript.GasStationAskString }, { "GasStationYesText", TalkigsScript.YesString },
            { "GasStationNoText", TalkigsScript.NoString },
            { "MapReturnText", TalkigsScript.ReturnString }, { "MapHospitalText", TalkigsScript.HospitalString },
            { "MapPoliceText", TalkigsScript.PoliceString }, { "MapPizzaText", TalkigsScript.PizzaString },
            { "MapGasStationText", TalkigsScript.HasString }, { "MapYourPositionText", TalkigsScript.YourPositionString },
            { "MapNextMissionText", TalkigsScript.NextMissiionString }, { "MapDrugDealerText", TalkigsScript.DrugDealerString },
            { "MapOfficeText", TalkigsScript.OfficeString }, { "MapMarketText", TalkigsScript.MarketString },
            { "MapSupermarketText", TalkigsScript.SupermarketString }, { "MapWarehouseText", TalkigsScript.WarehouseString },
            { "MapFactoryText", TalkigsScript.FactoryString }, { "MapTankText", TalkigsScript.TankString },
        };
        // Every label must equal element 1 of its array, the entry for the language set above.
        for (int i = 0; i < labels.GetLength(0); i++)
        {
            Assert.Equal(((string[])labels[i, 1])[1], Play.Get<Text>((string)labels[i, 0]).text);
        }
        // With ads disabled the shop entry reads the shop string followed by the purchased string
        // in parentheses, both taken at index 1.
        Assert.Equal(TalkigsScript.GameShopString[1] + " (" + TalkigsScript.GamePurchasedString[1] + ")", Play.Get<Text>("ShopText").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLanguageButtonRelabelsTheOpenMenuAndTheMissionAndANewStartKeepsIt()
    {
        Play.Start();
        Host.Run(1f);
        // Opens the main menu, then replaces it with the language menu and fills its labels, which
        // puts the language button in reach.
        Program.Control("GameController SwitchToMenuMain");
        Program.Control("MainMenu SetActive false");
        Program.Control("SelectLanguageMenu SetActive true");
        Program.Control("SelectLanguageMenu SetText");

        // After SetLanguage 2 and one frame, both the open menu's title and the mission text
        // switch to index 2.
        Program.Control("GameController SetLanguage 2");
        Host.Step();

        Assert.Equal(TalkigsScript.GameLanguageString[2], Play.Get<Text>("SelectLanguageTitle").text);
        Assert.Equal(TalkigsScript.Mission1String[2], Play.Get<Text>("MissionText").text);

        // The static is forced back to 0 before the reload. Because the reload restores 2, the
        // choice must be kept somewhere other than this field.
        GameControllerScript._currentLang = 0;
        Host.LoadScene(0);
        Host.Run(1f);

        Assert.Equal(2, GameControllerScript._currentLang);
        Assert.Equal(TalkigsScript.Mission1String[2], Play.Get<Text>("MissionText").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheMenuAndTheGameCanvasesSwapPlaces()
    {
        Play.Start();
        Host.Run(1f);

        // One frame after SwitchToMenuMain the menu canvas is shown, the game canvas is hidden and
        // the menu's labels are filled for language 0.
        Program.Control("GameController SwitchToMenuMain");
        Host.Step();

        Assert.True(Play.Object("CanvasMenuMain").activeSelf);
        Assert.False(Play.Object("CanvasGame").activeSelf);
        Assert.Equal(TalkigsScript.PlayGameString[0], Play.Get<Text>("PlayGameText").text);

        Program.Control("GameController SwitchToGameMain");
        Host.Step();

        Assert.False(Play.Object("CanvasMenuMain").activeSelf);
        Assert.True(Play.Object("CanvasGame").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StealingMissionCar8SetsWayPoint10AndDrivingItIntoDoor11EndsInTheHouseTalk()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        CarScript car = Play.Get<CarScript>("MissionCar8");
        Transform drive = Play.Object("MissionCar8Drive").transform;
        Transform door = Play.Object("DoorHouse11").transform;

        // Beside the car, the stick walks the player into it; the car button takes it.
        player.transform.position = car.transform.position + new Vector3(-4f, 0f, 0f);
        // Stealing mission car 8 jumps to waypoint 10, with the Mission2 text and target 10 shown.
        Play.Steal(car);

        Assert.Equal(10, GameControllerScript._currentWayPoint);
        Assert.Equal(TalkigsScript.Mission2String[0], Play.Get<Text>("MissionText").text);
        Assert.True(Play.Object("MissionTarget10").activeSelf);

        // Set just before door 11, facing it, the gas pedal drives the car in.
        drive.position = door.position - new Vector3(0f, 0f, 8f);
        // The identity rotation faces +z, toward the door standing 8 m ahead.
        drive.rotation = Quaternion.identity;
        Program.Control("MainPlayer StartDrive true");
        // Frames run until the door's BoxCollider is disabled, which marks the car driving in. The
        // cap of 500 frames turns a miss into failed checks instead of an endless loop.
        for (int i = 0; i < 500 && door.GetComponent<BoxCollider>().enabled; i++)
        {
            Host.Step();
        }
        // After the car is stopped, five seconds bring the player out of the car and into House11
        // at its SpawnPoint.
        Program.Control("MainPlayer StopDrive");
        Host.Run(5f);

        Assert.False(PlayerScript._IsCarControll);
        Assert.True(Play.Object("House11").activeSelf);
        Assert.False(Play.Object("City").activeSelf);
        Assert.Equal(Play.Object("House11").transform.Find("SpawnPoint").position, player.transform.position);

        // Four more seconds finish the talk: waypoint 12 and the city back, with the player at
        // door 11's PointIn.
        Host.Run(4f);

        Assert.Equal(12, GameControllerScript._currentWayPoint);
        Assert.True(Play.Object("City").activeSelf);
        Assert.False(Play.Object("House11").activeSelf);
        Assert.Equal(door.Find("PointIn").position, player.transform.position);
        Assert.Empty(Host.Errors);
    }
}
