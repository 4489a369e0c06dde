/*
 * Drives the running game through the Host's frame clock and Program.Control commands to check
 * vehicles end to end: wanted stars, stealing and leaving a car, driving, running over people and
 * zombies, the tank, and car damage. Every test calls Play.Start, runs one second, then acts
 * through commands, stick input or direct writes to game fields before asserting on scene objects,
 * HUD text and static PlayerScript state. Every test ends by requiring Host.Errors to be empty.
 * Shared helpers read the five star images as a string, check that the nav car and its drive twin
 * show the same mesh, enter the tank, and steer a vehicle by its signed turn angle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// The wanted level, stealing and entering a car, driving, running people and zombies
/// over, leaving the car, the tank, and car damage. Cars in the city: "ParkedCar" (stealable, 8 m
/// south-east of the start, facing north) with its drive twin "ParkedCarDrive", and the "Tank"
/// (8 m south-west) with "TankDrive".
/// </summary>
public class CarTests
{
    [Fact]
    public void ABatBlowShowsTwoStarsThatFallBackToOneAfterSixtyCalmSeconds()
    {
        Play.Start();
        Host.Run(1f);
        Program.Control("stick 0 1");                       // into the bat, 6 m ahead
        Host.Run(1.2f);
        Program.Control("release");
        Program.Control("MainPlayer SetWeaponState true");
        Transform talker = Play.Object("Talker").transform;
        // Moves the player 2 m on the Talker's -z side, within reach of the strike; the Stars
        // panel must still be hidden here, so the later two stars come from the blow alone.
        Play.Object("MainPlayer").transform.position = talker.position - new Vector3(0f, 0f, 2f);
        Host.Run(0.5f);
        Assert.False(Play.Object("Stars").activeSelf);

        Program.Control("MainPlayer ShootPistol");          // the bat strike
        Host.Run(1f);
        Assert.True(talker.GetComponent<WalkinPersonScript>().currentHealth < 100);
        Assert.Equal("YYggg", StarsShown());

        // Timeline from the strike: after 1 + 55 s the two stars remain, and after 6 more (62 s)
        // they are one, so the drop falls between 56 and 62 s.
        Host.Run(55f);
        Assert.Equal("YYggg", StarsShown());
        Host.Run(6f);
        Assert.Equal("Ygggg", StarsShown());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BlownCarsCallThePoliceCarsAtThreeStarsAndTheRestWithTheHelicopterAtFive()
    {
        Play.Start();
        Host.Run(1f);
        CarBlow parked = Play.Get<CarBlow>("ParkedCar");
        parked.StartCoroutine(parked.BlowUp());
        // A single blown car must raise three stars and wake only the first police car; the
        // helicopter stays off until five.
        Host.Run(1f);
        Assert.Equal("YYYgg", StarsShown());
        Assert.True(Play.Object("PoliceCarFirstAdditional").activeSelf);
        Assert.False(Play.Object("PoliceCarAdditional1").activeSelf);
        Assert.False(Play.Object("Helicopter").activeSelf);

        CarBlow police = Play.Get<CarBlow>("PoliceCarFirstAdditional");
        police.StartCoroutine(police.BlowUp());
        Host.Run(1f);
        Assert.Equal("YYYYY", StarsShown());
        Assert.True(Play.Object("PoliceCarAdditional1").activeSelf);
        Assert.False(Play.Object("PoliceCarAdditional2").activeSelf);
        Assert.True(Play.Object("Helicopter").activeSelf);
        Assert.Contains(TalkigsScript.HelicopterMessage[0], Program.Hud());
        // PoliceCarAdditional2 must come on within 7 s of the five-star jump, after
        // PoliceCarAdditional1.
        Host.Run(7f);
        Assert.True(Play.Object("PoliceCarAdditional2").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AtFiveStarsTheHelicopterHangsOverThePlayerAndEachHitCostsTwentyFiveUntilTheGameIsOver()
    {
        Play.Start();
        Host.Run(1f);
        Transform tank = EnterTank();
        Transform player = Play.Object("MainPlayer").transform;
        Transform helicopter = Play.Object("Helicopter").transform;
        // The tank's shell on the parked car gives three stars and calls the first police car;
        // on that car, five.
        SteerTo(tank, Play.Object("ParkedCar").transform.position);
        Program.Control("MainPlayer TankFire");
        Host.Run(2f);
        Transform police = Play.Object("PoliceCarFirstAdditional").transform;
        // Fires at the police car up to ten times, stopping as soon as the wanted level reads
        // five, so a miss only costs another second.
        for (int i = 0; i < 10 && PlayerScript._CurrentStar < 5; i++)
        {
            SteerTo(tank, police.position);
            Program.Control("MainPlayer TankFire");
            Host.Run(1f);
        }
        Play.WaitFor(() => helicopter.gameObject.activeSelf, 2f);

        // Health goes 75, 50, 25, 0, -25: five hits from 100, each checked to land exactly 25
        // lower than the last.
        for (int health = 75; health >= -25; health -= 25)
        {
            Play.WaitFor(() => PlayerScript.currentHealth <= health, 5f);
            Assert.Equal(health, PlayerScript.currentHealth);
            // One Step after each hit: the helicopter must then sit exactly 30 m above the player,
            // with no tolerance.
            Host.Step();
            Assert.Equal(player.position + new Vector3(0f, 30f, 0f), helicopter.position);
        }
        Assert.True(PlayerScript._IsDead);
        Play.WaitFor(() => Play.Object("CanvasGameOver").activeSelf, 15f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BumpingAParkedCarMakesItReadyAndSitInCarTakesItFromItsDriver()
    {
        Play.Start();
        Host.Run(1f);
        CarScript car = Play.Get<CarScript>("ParkedCar");
        GameObject drive = Play.Object("ParkedCarDrive");
        Transform door = drive.transform.Find("Door");
        Transform driver = drive.transform.Find("Driver");
        Quaternion doorClosed = door.localRotation;
        Vector3 seat = driver.position;
        Assert.False(car._IsReadyForGanged);

        // Walking into the parked car must flag it ready before SitInCar may take it.
        Play.WalkInto(car);
        Assert.True(car._IsReadyForGanged);

        Program.Control("MainPlayer SitInCar");
        float doorMost = 0f, driverFarthest = 0f;
        // Runs at most 500 frames while entering, recording the largest door swing from closed
        // and, only while the driver is shown, his largest distance from the seat.
        for (int i = 0; i < 500 && !PlayerScript._IsCarControll; i++)
        {
            Host.Step();
            doorMost = Mathf.Max(doorMost, Quaternion.Angle(door.localRotation, doorClosed));
            if (driver.gameObject.activeSelf)
            {
                driverFarthest = Mathf.Max(driverFarthest, Vector3.Distance(driver.position, seat));
            }
        }
        // One more frame after the controls switch over, so the swap of objects and HUD has been
        // applied before the asserts.
        Host.Step();

        // The door must have opened past 50° and closed again to within 1°, and the driver must
        // have left the seat by more than 1 m.
        Assert.True(doorMost > 50f);
        Assert.True(Quaternion.Angle(door.localRotation, doorClosed) < 1f);
        Assert.True(driverFarthest > 1f);
        Assert.True(drive.activeSelf);
        Assert.False(car.gameObject.activeSelf);
        Assert.True(Play.Get<Image>("GasPedal").enabled);
        Assert.True(Play.Get<ETCJoystick>("JoystickCar").enabled);
        Assert.False(Play.Get<Image>("JoystickWalk").enabled);
        Assert.Contains("| speed 0 km/h | fuel ", Program.Hud());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThePedalAndStickDriveTheCarAndFuelAndCrashesTellOnIt()
    {
        Play.Start();
        Host.Run(1f);
        CarScript car = Play.Get<CarScript>("ParkedCar");
        Play.Steal(car);
        Transform drive = Play.Object("ParkedCarDrive").transform;
        CarController controller = drive.GetComponent<CarController>();
        Slider fuel = Play.Get<Slider>("FuelSlider");
        Vector3 start = drive.position;

        // The gas pedal and the stick, towards Building4 (44, 40).
        Program.Control("MainPlayer StartDrive true");
        Assert.Equal(0.1f, drive.GetComponent<Rigidbody>().drag);     // the throttle, at a standstill
        Host.Run(1f);
        // The pedal alone, with the stick centred, must move the car over 0.5 m north in a second.
        Assert.True(drive.position.z > start.z + 0.5f);
        SteerTo(drive, new Vector3(44f, 0f, 40f));
        Assert.True(drive.eulerAngles.y > 20f && drive.eulerAngles.y < 60f);
        Host.Run(1f);
        string speed = Play.Get<Text>("CarSpeedText").text;
        Assert.EndsWith(" km/h", speed);
        // The HUD number is the first word of the speed text and must be within 4 of CurrentSpeed
        // × 1.5; at CurrentSpeed 20 that is 26..34.
        Assert.InRange(int.Parse(speed.Split(' ')[0]), controller.CurrentSpeed * 1.5f - 4f, controller.CurrentSpeed * 1.5f + 4f);
        Assert.True(controller.CurrentSpeed > 5f);
        float fuelBefore = fuel.value;

        // Keeps driving towards Building4 until the car takes crash damage, which must come within
        // 10 m of that point.
        Play.WaitFor(() => car.currentCarHealth < 100, 10f);
        Assert.True(Vector3.Distance(drive.position, new Vector3(44f, 0f, 40f)) < 10f);
        Assert.True(fuel.value < fuelBefore);

        // An almost empty tank: the push stops, and the pedal no longer moves the car.
        drive.GetComponent<CarPlayerScript>()._fuelQuantity = 0.001f;
        Host.Run(1f);
        // Within a second the tiny remainder is used up and the fuel slider reads exactly 0.
        Assert.Equal(0f, fuel.value);
        Program.Control("MainPlayer StopDrive");
        // Three seconds without the pedal let the car stop, so any later movement could only come
        // from the pedal.
        Host.Run(3f);
        Program.Control("MainPlayer StartDrive true");
        Vector3 stopped = drive.position;
        Host.Run(3f);
        Assert.True(Vector3.Distance(drive.position, stopped) < 0.1f);
        Assert.Equal("0 km/h", Play.Get<Text>("CarSpeedText").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DrivingIntoAPedestrianHurtsItByTheSpeedBand()
    {
        Play.Start();
        Host.Run(1f);
        CarScript car = Play.Get<CarScript>("ParkedCar");
        Play.Steal(car);
        CarController controller = Play.Get<CarController>("ParkedCarDrive");
        WalkinPersonScript talker = Play.Get<WalkinPersonScript>("Talker");
        // Puts the Talker on the car's path 30 m ahead, so it is hit at the speed the car reaches
        // over that run.
        talker.transform.position = car.transform.position + new Vector3(0f, 0f, 30f);   // in the car's way, 30 m ahead

        Program.Control("MainPlayer StartDrive true");
        Play.WaitFor(() => talker.currentHealth < 100, 10f);

        // Speed is read when the hit is first seen; 30..50 on the speedometer must cost exactly 35
        // health.
        float shown = controller.CurrentSpeed * 3f / 2f;     // CarPlayerScript's speed, as the speedometer reads it
        Assert.InRange(shown, 30f, 50f);
        Assert.Equal(100 - 35, talker.currentHealth);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DrivingIntoAZombieHurtsItByTheSpeedBand()
    {
        Play.Start(1);
        Host.Run(1f);
        CarScript car = Play.Get<CarScript>("ParkedCar");
        Play.Steal(car);
        CarController controller = Play.Get<CarController>("ParkedCarDrive");
        ZombieScript zombie = Play.Get<ZombieScript>("Zombie1");
        zombie.transform.position = car.transform.position + new Vector3(0f, 0f, 12f);   // in the car's way, 12 m ahead

        Program.Control("MainPlayer StartDrive true");
        Transform drive = controller.transform;
        // Steers in proportion to the angle each frame, 10° off giving half stick and 20° or more
        // full stick, until the zombie's hp drops or 500 frames pass.
        for (int i = 0; i < 500 && zombie.hp >= 100f; i++)       // steering at it as it wanders
        {
            Play.Stick(Mathf.Clamp(TurnTo(drive, zombie.transform.position) / 20f, -1f, 1f), 0f);
            Host.Step();
        }
        Program.Control("release");

        float shown = controller.CurrentSpeed * 3f / 2f;
        // Speedometer 10..30 at the hit must cost exactly 15 hp.
        Assert.InRange(shown, 10f, 30f);
        Assert.Equal(100f - 15f, zombie.hp);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AZombieThatBrushesACarWithItsBiteStrikeIsHurtByItsBodyAlone()
    {
        Play.Start(1);
        Host.Run(1f);
        Play.Steal(Play.Get<CarScript>("ParkedCar"));
        Transform drive = Play.Object("ParkedCarDrive").transform;
        ZombieScript zombie = Play.Get<ZombieScript>("Zombie1");
        Program.Control("MainPlayer StartDrive true");
        // Waits until the car has crossed z = 0, so it is moving north when the zombie is placed
        // beside its way.
        Play.WaitFor(() => drive.position.z > 0f, 10f);

        // East of the road it walks west, to its wander point: the bite strike ahead of its body
        // meets the car's side first.
        zombie.transform.position = new Vector3(11.8f, 0f, 4f);
        Play.WaitFor(() => zombie.hp < 100f, 2f);

        // Exactly 15 lost: although the bite strike touches the car first, the hit counts once, by
        // the body.
        Assert.Equal(100f - 15f, zombie.hp);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SitInCarWhileDrivingBrakesParksTheCarAndPutsThePlayerOnFootBesideIt()
    {
        Play.Start();
        Host.Run(1f);
        CarScript car = Play.Get<CarScript>("ParkedCar");
        Play.Steal(car);
        Transform drive = Play.Object("ParkedCarDrive").transform;
        Transform player = Play.Object("MainPlayer").transform;
        Program.Control("MainPlayer StartDrive true");
        Host.Run(3f);
        // The car must be moving over 5 speed units, so SitInCar has to brake a moving car rather
        // than one at rest.
        Assert.True(drive.GetComponent<CarController>().CurrentSpeed > 5f);

        Program.Control("MainPlayer SitInCar");
        Play.WaitFor(() => !PlayerScript._IsSeatingInCar, 10f);
        Host.Step();

        Assert.False(drive.gameObject.activeSelf);
        Assert.True(car.gameObject.activeSelf);
        // The nav car must reappear where the drive twin stopped, more than 5 m from its start
        // spot at (8, 0, -8).
        Assert.True(Vector3.Distance(car.transform.position, drive.position) < 0.01f);
        Assert.True(Vector3.Distance(car.transform.position, new Vector3(8f, 0f, -8f)) > 5f);
        Assert.Null(player.parent);
        Assert.True(Vector3.Distance(player.position, car._PointExitCar.position) < 0.01f);
        Assert.True(Play.Get<ETCJoystick>("JoystickWalk").enabled);
        Assert.True(Play.Get<Image>("JoystickWalk").enabled);
        Assert.False(Play.Get<Image>("GasPedal").enabled);
        Assert.DoesNotContain("speed", Program.Hud());
        Vector3 parked = car.transform.position;
        // Pulling the stick back must walk the player over 2 m south of the exit point while the
        // parked car stays exactly put.
        Program.Control("stick 0 -1");
        Host.Run(1f);
        Program.Control("release");
        Assert.True(player.position.z < car._PointExitCar.position.z - 2f);
        Assert.Equal(parked, car.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheTankShellBlowsUpACarAndRaisesTheStars()
    {
        Play.Start();
        Host.Run(1f);
        Transform tank = EnterTank();
        CarScript car = Play.Get<CarScript>("ParkedCar");
        CarBlow blow = car.GetComponent<CarBlow>();
        // The roof's local position before the shot, to show the blast moves it over 1 m.
        Vector3 roof = blow.roof.transform.localPosition;
        SteerTo(tank, car.transform.position);

        Program.Control("MainPlayer TankFire");
        Host.Run(2f);

        // A shell must leave the car at -1 health with its fire on, its roof loose, its driver
        // hidden and three stars shown.
        Assert.Equal(-1, car.currentCarHealth);
        Assert.True(car.carFireNav.activeSelf);
        Assert.NotNull(blow.roof.GetComponent<Rigidbody>());
        Assert.True(Vector3.Distance(blow.roof.transform.localPosition, roof) > 1f);
        Assert.False(blow.driver.activeSelf);
        Assert.Equal("YYYgg", StarsShown());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DrivingTheTankIntoACarCrushesIt()
    {
        Play.Start();
        Host.Run(1f);
        Transform tank = EnterTank();
        CarScript car = Play.Get<CarScript>("ParkedCar");
        CarBlow blow = car.GetComponent<CarBlow>();
        float length = blow.body.transform.localScale.z;
        SteerTo(tank, car.transform.position);

        Program.Control("MainPlayer StartDrive true");
        // Drives the tank straight at the car until its health is below zero, then gives the crush
        // one more second.
        Play.WaitFor(() => car.currentCarHealth < 0, 10f);
        Host.Run(1f);

        Assert.True(car.carFireNav.activeSelf);
        // The crushed body's z scale must shrink to a seventh of its length, to three decimals.
        Assert.Equal(length / 7f, blow.body.transform.localScale.z, 3);
        Assert.NotNull(blow.doorLeft.GetComponent<Rigidbody>());
        Assert.False(blow.driver.activeSelf);
        Assert.Equal("YYYgg", StarsShown());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DamageSwapsTheCarMeshesLightsTheFireAndBackFromBlowPutsEveryPartBack()
    {
        Play.Start();
        Host.Run(1f);
        CarScript car = Play.Get<CarScript>("ParkedCar");
        CarBlow blow = car.GetComponent<CarBlow>();
        GameObject[] parts = { blow.roof, blow.doorLeft, blow.doorRight, blow.hood, blow.bumperB, blow.body, blow.wheelList[2], blow.wheelList[3] };
        Vector3[] places = new Vector3[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            places[i] = parts[i].transform.localPosition;
        }
        Vector3 bodyScale = blow.body.transform.localScale;
        // Before damage the intact mesh shows; after 30 then 40 the meshes move to the first and
        // then the second damaged one, with no fire until a further 30.
        Assert.Equal("0--", Meshes(car));

        car.SetDamage(30);
        Assert.Equal("-1-", Meshes(car));
        car.SetDamage(40);
        Assert.Equal("--2", Meshes(car));
        Assert.False(car.carFireNav.activeSelf);
        car.SetDamage(30);
        Assert.True(car.carFireNav.activeSelf);

        // BlowUp must give every listed part a Rigidbody, throw the roof over 1 m and change the
        // body's scale.
        blow.StartCoroutine(blow.BlowUp());
        Host.Run(1f);
        foreach (GameObject part in parts)
        {
            Assert.NotNull(part.GetComponent<Rigidbody>());
        }
        Assert.True(Vector3.Distance(blow.roof.transform.localPosition, places[0]) > 1f);
        Assert.NotEqual(bodyScale, blow.body.transform.localScale);

        // BackFromBlow must restore each part's local place, disable its collider and restore the
        // body scale, while the car's BoxCollider and every WheelCarScript come back on.
        blow.BackFromBlow();
        for (int i = 0; i < parts.Length; i++)
        {
            Assert.False(parts[i].GetComponent<Collider>().enabled);
            Assert.Equal(places[i], parts[i].transform.localPosition);
        }
        Assert.Equal(bodyScale, blow.body.transform.localScale);
        Assert.True(car.GetComponent<BoxCollider>().enabled);
        foreach (GameObject wheel in blow.wheelList)
        {
            Assert.True(wheel.GetComponent<WheelCarScript>().enabled);   // off while blown up
        }
        Host.Step();                                        // the parts' bodies go at the end of the frame
        foreach (GameObject part in parts)
        {
            Assert.Null(part.GetComponent<Rigidbody>());
        }
        Assert.Empty(Host.Errors);
    }

    /// <summary>Which body mesh shows, on the nav car and its drive twin alike: "0--", "-1-" or "--2".</summary>
    static string Meshes(CarScript car)
    {
        // Three characters, intact, first and second damaged mesh, each a digit when shown and '-'
        // when hidden; the drive twin must match the nav car.
        string nav = (car.carMeshNav.activeSelf ? "0" : "-") + (car.carMesh1Nav.activeSelf ? "1" : "-") + (car.carMesh2Nav.activeSelf ? "2" : "-");
        string drive = (car.carMeshDrive.activeSelf ? "0" : "-") + (car.carMesh1Drive.activeSelf ? "1" : "-") + (car.carMesh2Drive.activeSelf ? "2" : "-");
        Assert.Equal(nav, drive);
        return nav;
    }

    /// <summary>Walks into the tank, takes it with SitInCar and waits until the tank controls are on.</summary>
    static Transform EnterTank()
    {
        // Play.Steal does the walking and SitInCar; the tank flag and the fire button prove the
        // tank controls are on.
        Play.Steal(Play.Get<CarScript>("Tank"));
        Assert.True(CarPlayerScript.isInTankNow);
        Assert.True(Play.Get<Image>("TankFireButton").enabled);
        return Play.Object("TankDrive").transform;
    }

    static string StarsShown()
    {
        // Hidden stars give "", so a test can also check that no wanted level shows.
        if (!Play.Object("Stars").activeSelf)
        {
            return "";
        }
        string shown = "";
        // Star1..Star5 in order, 'Y' only for exactly Color.yellow and 'g' for any other colour;
        // two stars read "YYggg".
        for (int i = 1; i <= 5; i++)
        {
            shown += Play.Get<Image>("Star" + i).color == Color.yellow ? "Y" : "g";
        }
        return shown;
    }

    /// <summary>Holds the car stick to one side until the vehicle points at the target.</summary>
    static void SteerTo(Transform vehicle, Vector3 target)
    {
        // Full stick towards the target each frame until within 2°, at most 500 frames; the stick
        // is released after, leaving any throttle as it was.
        for (int i = 0; i < 500; i++)
        {
            float angle = TurnTo(vehicle, target);
            if (Mathf.Abs(angle) < 2f)
            {
                break;
            }
            Play.Stick(Mathf.Sign(angle), 0f);
            Host.Step();
        }
        Program.Control("release");
    }

    /// <summary>Degrees the vehicle must turn to point at the target, positive to the right.</summary>
    static float TurnTo(Transform vehicle, Vector3 target)
    {
        // Only the heading counts: height is dropped so slopes and targets above or below do not
        // add to the angle.
        Vector3 way = target - vehicle.position;
        way.y = 0f;
        // Vector3.Angle gives 0..180; the cross product's y gives the side, positive to the right,
        // and a target dead behind gives +180, as Mathf.Sign(0) is 1. Facing north towards (44, 0,
        // 40) from near the origin gives about +48°.
        return Vector3.Angle(vehicle.forward, way) * Mathf.Sign(Vector3.Cross(vehicle.forward, way).y);
    }
}
