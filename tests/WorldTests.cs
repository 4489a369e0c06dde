/*
 * Sets the start scene or the zombie level going with Play.Start, moves the player by hand or with
 * typed Program.Control commands, lets game time pass through Host.Run and Host.Step, and checks
 * the results on health, components, UI text and positions. StandBefore is the one shared helper:
 * it places the player a given distance in front of a pedestrian, facing it. Damage figures in the
 * asserts start from the values Play.Start restores, with player and pedestrians at 100 health.
 * Most tests end by requiring Host.Errors to be empty.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Pedestrians' reactions, bullets, buildings, markers, the map, ads and exit, each set going from
/// its start in the start's scenes.
/// </summary>
public class WorldTests
{
    /// <summary>Puts the player at a distance in front of a person, facing it.</summary>
    static void StandBefore(WalkinPersonScript person, float distance)
    {
        Transform player = Play.Object("MainPlayer").transform;
        // Moving along the person's forward puts the player in front of it; LookAt then turns the
        // player back toward the person, so a jab is aimed at it.
        player.position = person.transform.position + person.transform.forward * distance;
        player.LookAt(person.transform.position);
    }

    // Pedestrians

    [Fact]
    public void AStruckPedestrianFightsBack()
    {
        Play.Start();
        Host.Run(3f);
        WalkinPersonScript gangster = Play.Get<WalkinPersonScript>("Gangster1");
        StandBefore(gangster, 2f);
        Host.Run(0.5f);

        Program.Control("MainPlayer StartJabAnimation");
        Host.Run(3f);

        // One jab of 35 leaves 65, and within the 3 s the gangster's counterattack must have cost
        // the player some health.
        Assert.Equal(65, gangster.currentHealth);
        Assert.True(PlayerScript.currentHealth < 100);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AStruckArmedPedestrianDrawsAndShoots()
    {
        Play.Start();
        Host.Run(3f);
        WalkinPersonScript pistolMan = Play.Get<WalkinPersonScript>("PistolMan");
        StandBefore(pistolMan, 2f);
        Host.Run(0.5f);
        Assert.False(pistolMan.pistol.activeSelf);

        Program.Control("MainPlayer StartJabAnimation");
        // After 1.5 s the pistol must be out and exactly one bullet must have hit: 100 - 20 = 80.
        Host.Run(1.5f);

        Assert.True(pistolMan.pistol.activeSelf);
        Assert.Equal(80, PlayerScript.currentHealth);        // a bullet costs 20
        Assert.False(pistolMan.GetComponent<Rigidbody>().isKinematic);   // the shot pushes the bullet, not him
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AStruckArmedPedestrianDrawsAndStabs()
    {
        Play.Start();
        Host.Run(4f);                                        // the pool of walkers is put away
        WalkinPersonScript knifeMan = Play.Get<WalkinPersonScript>("KnifeMan");
        // KnifeMan is waited for in half-second steps, at most 120 of them (60 s), until it is
        // active in the hierarchy.
        for (int i = 0; i < 120 && !knifeMan.gameObject.activeInHierarchy; i++)
        {
            Host.Run(0.5f);
        }
        Assert.True(knifeMan.gameObject.activeInHierarchy);
        Host.Run(2f);
        StandBefore(knifeMan, 2f);
        Host.Run(0.2f);
        Assert.False(knifeMan.knife.activeSelf);

        Program.Control("MainPlayer StartJabAnimation");
        // 2.5 s leaves time for the draw and a single stab: 100 - 15 = 85.
        Host.Run(2.5f);

        Assert.True(knifeMan.knife.activeSelf);
        Assert.Equal(85, PlayerScript.currentHealth);        // a stab costs 15
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AfterACrimeOthersFleeAndTheDeadStandUpWhenThePlayerIsFar()
    {
        Play.Start();
        Host.Run(3f);
        WalkinPersonScript gangster = Play.Get<WalkinPersonScript>("Gangster1");
        WalkinPersonScript talker = Play.Get<WalkinPersonScript>("Talker");
        Transform player = Play.Object("MainPlayer").transform;
        StandBefore(gangster, 2f);
        Host.Run(0.5f);
        // At most ten jabs, half a second apart, until the gangster is dead.
        for (int i = 0; i < 10 && !gangster.isDead; i++)
        {
            Program.Control("MainPlayer StartJabAnimation");
            Host.Run(0.5f);
        }
        Assert.True(gangster.isDead);

        // Near the talker after the killing: she runs away.
        player.position = talker.transform.position + new Vector3(3f, 0f, 0f);
        Host.Run(3f);
        Assert.Equal(2, talker.CurrentState);
        Assert.True(Vector3.Distance(talker.transform.position, player.position) > 10f);

        // The body lies while the player is within 50 m and stands up once the player is far.
        Assert.Equal(7, gangster.CurrentState);
        // Moving the player to (30, 0, -40) takes it beyond that range for this body; 1.5 s later
        // it is up again with health back at 100.
        player.position = new Vector3(30f, 0f, -40f);
        Host.Run(1.5f);
        Assert.False(gangster.isDead);
        Assert.Equal(100, gangster.currentHealth);
        Assert.Empty(Host.Errors);
    }

    // Bullets

    [Fact]
    public void APistolShotInTheZombieLevelFiresARaycastBulletThatDamagesAZombieAndLeavesItsHitEffect()
    {
        Play.Start(1);
        PlayerScript._IsGotPistol = true;
        Host.Run(0.5f);
        Program.Control("MainPlayer SetWeaponState true");
        ZombieScript zombie = Play.Get<ZombieScript>("Zombie1");
        Transform player = Play.Object("MainPlayer").transform;
        // The player stands 10 m south of the zombie, and the identity rotation faces it along +z,
        // straight at the zombie.
        player.position = zombie.transform.position + new Vector3(0f, 0f, -10f);
        player.rotation = Quaternion.identity;

        Program.Control("MainPlayer ShootPistol");
        Host.Run(0.5f);

        // One raycast bullet costs 30.25, leaving 69.75 to three decimals; a HitEffect clone must
        // exist and no ZombieBullet clone may remain.
        Assert.Equal(100f - 30.25f, zombie.hp, 3);
        Assert.NotNull(GameObject.Find("HitEffect(Clone)"));
        Assert.Null(GameObject.Find("ZombieBullet(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheShotEnteringABuildingIsSwitchedOff()
    {
        Play.Start(1);
        Host.Run(0.5f);
        PlayerScript player = Program.Player();
        player.transform.position = new Vector3(-20f, 0f, 10f);     // ZombieBuilding1 is 15 m north
        player.transform.rotation = Quaternion.identity;

        player.StartCoroutine(player.FindAimForShoot());             // the aim probe switches the shot on
        // StartCoroutine runs the coroutine up to its first yield at once, so the shot is already
        // on before any frame; Host.Step then runs the frame that switches it off.
        Assert.True(player.bullet.activeSelf);
        Host.Step();

        Assert.False(player.bullet.activeSelf);
        Assert.Empty(Host.Errors);
    }

    // Buildings

    [Fact]
    public void ABuildingDoorTakesThePlayerInAndOut()
    {
        Play.Start();
        Host.Run(1f);
        Transform player = Play.Object("MainPlayer").transform;
        Transform door = Play.Object("BuildingDoor").transform;
        // From 4 m south of the door, 0.4 s of pushing north must carry the player to PointIn
        // (within 0.1 m), and 0.8 s south must bring it back past PointOut.
        player.position = door.position + new Vector3(0f, 0f, -4f);

        Program.Control("stick 0 1");
        Host.Run(0.4f);
        Program.Control("release");
        Host.Run(0.2f);
        Assert.True(player.position.z > door.Find("PointIn").position.z - 0.1f);

        Program.Control("stick 0 -1");
        Host.Run(0.8f);
        Program.Control("release");
        Host.Run(0.2f);
        Assert.True(player.position.z < door.Find("PointOut").position.z + 0.1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheFinalDoorSavesTheGameAndLoadsTheZombieLevelWithTheClockGoingOn()
    {
        Play.Start();
        Host.Run(10f);
        Transform player = Play.Object("MainPlayer").transform;
        player.position = Play.Object("FinalDoor").transform.position + new Vector3(0f, 0f, -4f);

        Program.Control("stick 0 1");
        Host.Run(0.6f);

        Assert.Equal(1, Host.CurrentScene);
        // The save file is looked for under the name savedGamesgta1.gd in persistentDataPath.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedGamesgta1.gd")));
        Assert.NotNull(GameObject.Find("ZombieLevel"));
        Host.Run(1f);
        // The clock goes on from the start scene: 10 + 0.6 + 1 = 11.6 s shows as 00:11.
        Assert.Equal("00:11", Play.Get<Text>("TimeText").text);
        Assert.Empty(Host.Errors);
    }

    // Markers

    [Fact]
    public void TheArrowOverTheFinalDoorBlinksWhileTheDoorIsVisible()
    {
        Play.Start();
        Host.Run(1f);
        MeshRenderer arrow = Play.Get<MeshRenderer>("FinalDoorArrow");
        int shown = 0;
        int hidden = 0;
        // Over 45 frames the arrow must be on 20 to 30 times and off 15 to 25 times, so it blinks
        // rather than staying on or off.
        for (int i = 0; i < 45; i++)
        {
            Host.Step();
            if (arrow.enabled) shown++; else hidden++;
        }
        Assert.InRange(shown, 20, 30);
        Assert.InRange(hidden, 15, 25);

        Play.Get<MeshRenderer>("FinalDoor").enabled = false;      // out of sight
        // With the door's renderer off, the arrow must keep whatever state it had, frame after
        // frame.
        bool state = arrow.enabled;
        for (int i = 0; i < 45; i++)
        {
            Host.Step();
            Assert.Equal(state, arrow.enabled);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCarCameraFollowsTheCarToken()
    {
        Play.Start();
        Host.Run(1f);
        Transform car = Play.Object("ParkedCar").transform;
        // Steal walks the player into the parked car and seats it; StartDrive then drives for 2 s.
        Play.Steal(car.GetComponent<CarScript>());
        Program.Control("MainPlayer StartDrive true");
        Host.Run(2f);

        Transform drive = Play.Object("ParkedCarDrive").transform;
        Transform camera = Play.Object("CameraCarToken").transform;
        // The drive object must be more than 2 m from the car's own transform, and the camera
        // token must match it exactly in position and rotation.
        Assert.True(Vector3.Distance(drive.position, car.position) > 2f);
        Assert.Equal(drive.position, camera.position);
        Assert.Equal(drive.rotation, camera.rotation);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheUrbanPoliceHidesItsPropsAndSnapsToItsPoints()
    {
        Play.Start();
        Host.Run(0.5f);
        Assert.False(Play.Object("UrbanPoliceBriefCase").activeSelf);
        Assert.False(Play.Object("UrbanPoliceBat").activeSelf);
        Assert.False(Play.Object("UrbanPolicePistol").activeSelf);

        // Both moves are checked with no frame run in between, so SetInPoint places UrbanPolice at
        // once.
        Program.Control("UrbanPolice SetInPoint1");
        Assert.Equal(Play.Object("UrbanPoliceStandPoint1").transform.position, Play.Object("UrbanPolice").transform.position);
        Program.Control("UrbanPolice SetInPoint0");
        Assert.Equal(Play.Object("UrbanPoliceStandPoint0").transform.position, Play.Object("UrbanPolice").transform.position);
    }

    [Fact]
    public void TheWaypointArrowTurnsTowardTheActiveTarget()
    {
        Play.Start();
        Host.Run(1f);
        Transform arrow = Play.Object("WaypointArrow").transform;
        // The first target, the dollar pack, lies west: left of the camera that looks north.
        Assert.True(arrow.up.x < -0.5f);

        // Turned round with the touch pad, the camera has the target on its right.
        Program.Control("pad 1 0");
        Transform cameraPoint = Play.Object("CameraPoint").transform;
        for (int i = 0; i < 500 && Mathf.Abs(Mathf.DeltaAngle(cameraPoint.eulerAngles.y, 180f)) > 10f; i++)
        {
            Host.Step();
        }
        Program.Control("release");
        Host.Run(0.2f);
        // Facing south, the target to the west lies on the camera's right, so the arrow's up must
        // point toward +x.
        Assert.True(arrow.up.x > 0.5f);
    }

    // Map

    [Fact]
    public void TheMapZoomsStepByStepKeepsThePadsPanInBoundsAndResets()
    {
        Play.Start();
        Host.Run(1f);
        Program.Control("GameController SwitchToMenuMain");
        Program.Control("MapMenu SetActive true");
        Program.Control("MapMenu SetText");
        Camera map = Play.Get<Camera>("MapCamera");
        Transform marker = Play.Object("MapPlayerMarker").transform;

        // SetMinus eases the field of view from 60 toward 70: it is partway after 0.1 s and
        // exactly 70 after 0.5 s, with the player marker scaled to 24.
        Program.Control("MapMenu SetMinus");
        Host.Run(0.1f);
        Assert.InRange(map.fieldOfView, 60.5f, 69.5f);           // on the way
        Host.Run(0.4f);
        Assert.Equal(70f, map.fieldOfView, 3);
        Assert.Equal(24f, marker.localScale.x, 3);
        // Zoomed out, the touch pad's pan reaches less far east and west: 500 / 1.1.
        Program.Control("pad 1 -1");
        Host.Run(6f);
        Program.Control("release");
        // At this zoom the pan stops at x = 500 / 1.1 ≈ 454.55 and z = -400.
        Assert.Equal(500f / 1.1f, map.transform.position.x, 2);
        Assert.Equal(-400f, map.transform.position.z);

        // A second SetMinus reaches 80, and SetPlus brings it back to 70 with the marker at 24
        // again.
        Program.Control("MapMenu SetMinus");
        Host.Run(0.5f);
        Assert.Equal(80f, map.fieldOfView, 3);
        Program.Control("MapMenu SetPlus");
        Host.Run(0.5f);
        Assert.Equal(70f, map.fieldOfView, 3);
        Assert.Equal(24f, marker.localScale.x, 3);
        // Zooming in puts the bounds back.
        Program.Control("pad -1 1");
        Host.Run(6f);
        Program.Control("release");
        Assert.Equal(new Vector3(-500f, 300f, 50f), map.transform.position);

        // ExitMenu resets without a frame: field of view 60 and marker scale (20, 20, 0.5).
        Program.Control("MapMenu ExitMenu");
        Assert.Equal(60f, map.fieldOfView);
        Assert.Equal(new Vector3(20f, 20f, 0.5f), marker.localScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheMapGlidesToThePlayerAndToTheTarget()
    {
        Play.Start();
        Host.Run(1f);
        Program.Control("GameController SwitchToMenuMain");
        Program.Control("MapMenu SetActive true");
        Program.Control("MapMenu SetText");
        Transform map = Play.Object("MapCamera").transform;
        Transform target = Play.Object("MapTargetMarker").transform;
        Transform player = Play.Object("MainPlayer").transform;
        player.position = new Vector3(40f, 0f, -60f);
        map.position = new Vector3(0f, 300f, 0f);

        // From the map at the origin to the player at x 40 and z -60: after 0.5 s the map's x lies
        // between 10 and 30, and after 1.1 s in all it stands over the player at height 300.
        Program.Control("MapMenu SetCurrentLocation");
        Host.Run(0.5f);
        Assert.InRange(map.position.x, 10f, 30f);
        Host.Run(0.6f);
        Assert.Equal(new Vector3(40f, 300f, -60f), map.position);

        // SetTargetLocation glides to the target marker's x and z within 1.1 s, keeping height
        // 300.
        Program.Control("MapMenu SetTargetLocation");
        Host.Run(1.1f);
        Assert.Equal(new Vector3(target.position.x, 300f, target.position.z), map.position);
        Assert.Empty(Host.Errors);
    }

    // Ads

    [Fact]
    public void AtTheAdTimeAnAdShowsTheMenuAndClosesBackToTheGame()
    {
        Play.Start();
        Host.Run(129f);
        Text playGame = Play.Get<Text>("PlayGameText");
        Assert.Equal("", playGame.text);

        // Passing 130 s of game time, lastAppodealShow records 130 and the play text shows in
        // language 0; the game canvas is then active and the main menu canvas is not.
        Host.Run(1.5f);                                  // 130 s: RunIndicator asks for an ad

        Assert.Equal(130, PlayerScript.lastAppodealShow);
        Assert.Equal(TalkigsScript.PlayGameString[0], playGame.text);   // the menu was switched on
        Assert.True(Play.Object("CanvasGame").activeSelf);
        Assert.False(Play.Object("CanvasMenuMain").activeSelf);
        Assert.Empty(Host.Errors);
    }

    // Exit

    [Fact]
    public void ExitAppEndsThePlayerLoop()
    {
        Play.Start();
        TextReader input = System.Console.In;
        // Console.In is swapped for three scripted lines and restored in finally, so later tests
        // get the real input back even if Main throws.
        System.Console.SetIn(new StringReader("wait 1\nMainPlayer ExitApp\nwait 10\n"));
        try
        {
            Program.Main();
        }
        finally
        {
            System.Console.SetIn(input);
        }

        // Quit must be set and game time must be near 1 s, so Main ended after ExitApp without
        // running the final wait of 10.
        Assert.True(Host.Quit);
        Assert.InRange(Time.time, 0.9f, 1.1f);
    }
}
