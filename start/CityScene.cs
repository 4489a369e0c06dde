// The start's scene 0, the city, as Unity's scene file and inspector hold it: the camera rig, the
// GameController, the player with every inspector field, the HUD and the touch controls wired to the
// player's public methods, the menus, the mission targets, the houses with their doors, the building
// doors (the last one leads to scene 1), pick-ups, trigger zones and markers. The world (roads,
// traffic, cars, the tank, police, pedestrians, the dollar pack) is CityWorld's.
//
// Layout (metres, +z north): the player starts at the origin facing north; pick-ups lie ahead of
// it on x = 0 (bat at z 6, pistol at 9, bullet magazine at 12). House doors stand in rows at
// z = -28 and z = -50 and three at z = 40; the houses' insides are far away (x from 1000, z 1000).
// The building door is at (44, 0, -7), the final door at (50, 0, -50).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;
using static SceneKit;

public static class CityScene
{
    /// <summary>The scene's core that the other parts link to.</summary>
    public class Core
    {
        public GameObject cameraPoint;                   // "CameraPoint": FollowTarget, turned by the touch pad
        public Camera mainCamera;                        // "Camera", tag MainCamera
        public GameControllerScript gameController;      // "GameController"
        public GameObject player;                        // "MainPlayer"
        public PlayerScript playerScript;
        public GameObject canvasGame;                    // "CanvasGame": the HUD, with "EasyTouchControlsCanvas" inside
        public ArrowScript arrow;                        // on "WaypointArrow" in the HUD
    }

    // The house doors: the number of each door that leads in (DoorHouseInOutScript.doorNumberInGameMission,
    // one talk each), and for the houses that the player leaves on foot, the number of the exit door.
    static readonly int[] InDoors = { 1, 2, 5, 6, 7, 9, 11, 13, 15, 16, 19, 20, 21, 22, 25, 27, 28, 31, 33, 35, 36 };
    static readonly Dictionary<int, int> ExitDoors = new Dictionary<int, int> { { 2, 4 }, { 16, 18 }, { 22, 24 }, { 28, 30 }, { 36, 38 } };
    const int WayPointCount = 39;

    public static void Build()
    {
        Core core = BuildCore(Vector3.zero, false);
        PlayerScript ps = core.playerScript;
        GameControllerScript gc = core.gameController;

        CityWorld.Parts world = CityWorld.Build(core.player.transform);
        ps.cars = world.cars;
        ps.policeCarAdditional = world.policeCarAdditional;
        ps.policeCarFirstAdditional = world.policeCarFirstAdditional;
        ps.zones = world.zones;
        ps.helicopter = world.helicopter;
        ps.helicopter.AddComponent<HelicopterScript>();
        ps.TankBullet = world.tankShoot;
        foreach (CarController controller in world.cars.GetComponentsInChildren<CarController>(true))
        {
            controller.steeringStick = ps.joystickCarScript;
        }
        foreach (CarPlayerScript drive in world.cars.GetComponentsInChildren<CarPlayerScript>(true))
        {
            drive.carSppedText = ps.carSppedText.GetComponent<Text>();
        }
        world.dollarPack.nextWayPoint = 1;
        // The radar's car point: the stealable car near the start.
        Obj("CarRadarPoint", world.parkedCar.transform, new Vector3(0f, 1f, 0f));

        Transform city = world.root.transform;

        // Pick-ups ahead of the player.
        Transform pickups = Obj("Pickups", city).transform;
        Pickup("BatPickup", pickups, new Vector3(0f, 0.3f, 6f), "Bat");
        Pickup("PistolPickup", pickups, new Vector3(0f, 0.3f, 9f), "Pistol");
        Pickup("BulletMagPickup", pickups, new Vector3(0f, 0.3f, 12f), "BulletMag");
        Pickup("RiflePickup", pickups, new Vector3(-2f, 0.3f, 9f), "Rifle");
        Pickup("MachineGunPickup", pickups, new Vector3(2f, 0.3f, 9f), "MachineGun");

        // Houses and their doors. The doors stand outside the city and the houses, since the talk
        // runs as the door's coroutine while it switches those off.
        Transform doors = Obj("Doors").transform;
        Transform houses = Obj("Houses").transform;
        Dictionary<int, Vector3> doorPositions = new Dictionary<int, Vector3>();
        for (int i = 0; i < InDoors.Length; i++)
        {
            int number = InDoors[i];
            Vector3 doorPosition = CityDoorPosition(i);
            Vector3 inside = new Vector3(1000f + 50f * i, 0f, 1000f);

            GameObject house = Obj("House" + number, houses, inside);
            Mesh("Floor", house.transform, Vector3.zero);
            Transform spawn = Obj("SpawnPoint", house.transform, Vector3.zero).transform;
            Transform[] cameraPoints = new Transform[2];
            cameraPoints[0] = Obj("CameraPoint1", house.transform, new Vector3(3f, 2f, 3f)).transform;
            cameraPoints[1] = Obj("CameraPoint2", house.transform, new Vector3(-3f, 2f, 3f)).transform;
            house.SetActive(false);

            DoorHouseInOutScript door = HouseDoor("DoorHouse" + number, doors, doorPosition, number, gc, world.root, house, cameraPoints);
            door.isIn = true;
            door.pointIn = Obj("PointIn", door.transform, new Vector3(0f, 0f, -4f)).transform;
            door.pointOut = spawn;
            doorPositions[number] = doorPosition;

            int exitNumber;
            if (ExitDoors.TryGetValue(number, out exitNumber))
            {
                Vector3 exitPosition = inside + new Vector3(0f, 0f, 8f);
                DoorHouseInOutScript exit = HouseDoor("DoorHouseExit" + exitNumber, doors, exitPosition, exitNumber, gc, world.root, house, cameraPoints);
                exit.isIn = false;
                exit.pointIn = spawn;
                exit.pointOut = door.pointIn;
                doorPositions[exitNumber] = exitPosition;
            }
        }

        // A building's door: each pass takes the player to the other side.
        GameObject buildingDoor = Obj("BuildingDoor", city, new Vector3(44f, 0f, -7f));
        Mesh("BuildingDoorMesh", buildingDoor.transform, Vector3.zero);
        Audio(buildingDoor, 1);
        Trigger(buildingDoor, new Vector3(2f, 2.5f, 1f));
        DoorBuildingInOutScript inOut = buildingDoor.AddComponent<DoorBuildingInOutScript>();
        inOut.pointIn = Obj("PointIn", buildingDoor.transform, new Vector3(0f, 0f, 6f)).transform;
        inOut.pointOut = Obj("PointOut", buildingDoor.transform, new Vector3(0f, 0f, -6f)).transform;
        inOut.controlScript = gc;

        // The final door: saves the game and loads scene 1; an arrow blinks over it.
        GameObject finalDoor = Obj("FinalDoor", city, new Vector3(50f, 0f, -50f));
        MeshRenderer finalDoorMesh = finalDoor.AddComponent<MeshRenderer>();
        Audio(finalDoor, 1);
        Trigger(finalDoor, new Vector3(2f, 2.5f, 1f));
        DoorBuildingInOutScript final = finalDoor.AddComponent<DoorBuildingInOutScript>();
        final.isFinalSceneDoor = true;
        final.sceneNumberToJump = 1;
        final.controlScript = gc;
        final.pointIn = Obj("PointIn", finalDoor.transform, new Vector3(0f, 0f, 4f)).transform;
        final.pointOut = Obj("PointOut", finalDoor.transform, new Vector3(0f, 0f, -4f)).transform;
        Mesh("FinalDoorFrame", finalDoor.transform, Vector3.zero);
        GameObject arrowOverDoor = Mesh("FinalDoorArrow", finalDoor.transform, new Vector3(0f, 4.5f, 0f));
        ArrowDoorScript arrowDoor = arrowOverDoor.AddComponent<ArrowDoorScript>();
        arrowDoor.targetFunalDoor = finalDoorMesh;
        arrowDoor.targetArrowImage = arrowOverDoor.GetComponent<MeshRenderer>();
        arrowDoor.gameCanvas = (RectTransform)core.canvasGame.transform;
        arrowDoor.mainCamera = core.mainCamera;

        // Mission targets, one per waypoint: each stands at the door (or the dollar pack) that
        // completes it and holds the radar's "TargetRadarPoint".
        Transform targets = Obj("MissionTargets").transform;
        GameObject[] wayPoints = new GameObject[WayPointCount];
        for (int n = 0; n < WayPointCount; n++)
        {
            Vector3 position = n == 0 ? world.dollarPack.transform.position : TargetPosition(n, doorPositions, finalDoor.transform.position);
            wayPoints[n] = Mesh("MissionTarget" + n, targets, position);
            Obj("TargetRadarPoint", wayPoints[n].transform, new Vector3(0f, 1f, 0f));
        }
        gc.wayPoints = wayPoints;
        core.arrow.target = wayPoints;

        // A trigger zone: it brings out a gang and takes a barrier away while the player is in it.
        GameObject zone = Obj("ColliderZone1", city, new Vector3(36f, 0f, -30f));
        Trigger(zone, new Vector3(6f, 2f, 6f));
        ColliderScript zoneScript = zone.AddComponent<ColliderScript>();
        zoneScript.objectStart = Mesh("ZoneGang1", city, new Vector3(36f, 0f, -36f));
        zoneScript.objectStart.SetActive(false);
        GameObject zoneLight = Mesh("ZoneLight1", city, new Vector3(36f, 4f, -30f));
        zoneLight.SetActive(false);
        zoneScript.objectListStart = new GameObject[] { zoneLight };
        zoneScript.objectListOff = new GameObject[] { Mesh("ZoneBarrier1", city, new Vector3(36f, 0f, -24f)) };
        zoneScript.canBeDisenabled = true;

        // A police figure at the station, with its two stand points.
        GameObject urbanPolice = Obj("UrbanPolice", city, new Vector3(-56f, 0f, 10f));
        UrbanPoliceScript urban = urbanPolice.AddComponent<UrbanPoliceScript>();
        urban.anim = Anim(urbanPolice);
        urban.briefCase = Mesh("UrbanPoliceBriefCase", urbanPolice.transform, new Vector3(0.3f, 1f, 0f));
        urban.baseballBat = Mesh("UrbanPoliceBat", urbanPolice.transform, new Vector3(0.3f, 1f, 0f));
        urban.pistol = Mesh("UrbanPolicePistol", urbanPolice.transform, new Vector3(0.3f, 1.2f, 0.2f));
        urban.standPoint0 = Obj("UrbanPoliceStandPoint0", city, new Vector3(-56f, 0f, 10f)).transform;
        urban.standPoint1 = Obj("UrbanPoliceStandPoint1", city, new Vector3(-56f, 0f, 16f)).transform;

        // The camera that follows the car token while driving.
        Obj("CameraCarToken").AddComponent<CameraCarTokenScript>();
    }

    /// <summary>
    /// The camera rig, the GameController, the player with its inspector fields, the HUD with the
    /// touch controls and the menus. The world parts (cars, police cars, helicopter, zones, the
    /// tank's shell) are left for the scene to set on the PlayerScript.
    /// </summary>
    public static Core BuildCore(Vector3 start, bool isZombieGame)
    {
        Core core = new Core();

        // Camera rig: the point follows the player, the touch pad turns it, the camera sits behind
        // and above; "WaypointTargetObject" is the camera's own place in the rig.
        core.cameraPoint = Obj("CameraPoint", null, start + new Vector3(0f, 7.5f, 0f));
        FollowTarget follow = core.cameraPoint.AddComponent<FollowTarget>();
        GameObject cameraObject = Obj("Camera", core.cameraPoint.transform, new Vector3(0f, -4.5f, -7f), "MainCamera");
        cameraObject.transform.localRotation = Quaternion.Euler(20f, 0f, 0f);
        core.mainCamera = cameraObject.AddComponent<Camera>();
        Obj("WaypointTargetObject", core.cameraPoint.transform, new Vector3(0f, -4.5f, -7f));

        // GameController: the three music tracks (action, action in a car, talk).
        GameObject controllerObject = Obj("GameController");
        AudioSource[] music = Audio(controllerObject, 3, 60f);
        foreach (AudioSource track in music)
        {
            track.loop = true;
        }
        GameControllerScript gc = controllerObject.AddComponent<GameControllerScript>();
        gc.isZombieGame = isZombieGame;
        gc._backAction = music[0];
        gc._backActionCar = music[1];
        gc._backTalk1 = music[2];
        gc.wayPoints = new GameObject[0];
        core.gameController = gc;

        // The player.
        GameObject player = Obj("MainPlayer", null, start, "Player", "Player");
        Animator animator = Anim(player, "Run", "running", "RunRifle", "rifle_run");
        Rigidbody body = player.AddComponent<Rigidbody>();
        body.mass = 70f;
        body.drag = 5f;
        CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0.9f, 0f);
        capsule.radius = 0.3f;
        capsule.height = 1.8f;
        BoxCollider bodyBox = player.AddComponent<BoxCollider>();
        bodyBox.center = new Vector3(0f, 0.9f, 0f);
        bodyBox.size = new Vector3(0.4f, 1.2f, 0.4f);
        SphereCollider strike = player.AddComponent<SphereCollider>();
        strike.isTrigger = true;
        strike.center = new Vector3(0f, 1.2f, 0.7f);
        strike.radius = 0.45f;
        NavMeshAgent agent = player.AddComponent<NavMeshAgent>();
        agent.speed = 6f;
        agent.enabled = false;
        // 0 shot, 1 alarm, 2 alarm 2, 3 empty gun, 4 door open, 5 door close, 6 out of car, 7 reload,
        // 8 money, 9 strike taken, 10 police voice, 11 bat, 12 jab, 13 kick, 14 rifle shot, 15 car stop.
        Audio(player, 16);
        PlayerScript ps = player.AddComponent<PlayerScript>();
        player.AddComponent<RadarCarScript>();
        core.player = player;
        core.playerScript = ps;
        follow.target = player.transform;

        Transform pt = player.transform;
        // The blood must be the first ParticleSystem among the player's children.
        Obj("Blood", pt, new Vector3(0f, 1.5f, 0f)).AddComponent<ParticleSystem>();
        Obj("Body", pt).AddComponent<SkinnedMeshRenderer>();
        Transform hand = Obj("Hand", Obj("Armature", pt).transform, new Vector3(0.3f, 1.2f, 0.3f)).transform;
        ps.bat = Mesh("PlayerBat", hand, Vector3.zero);
        ps.pistol = Mesh("PlayerPistol", hand, Vector3.zero);
        ps.pistolMuzzle = Mesh("PistolMuzzle", ps.pistol.transform, new Vector3(0f, 0.05f, 0.2f));
        ps.rifle = Mesh("PlayerRifle", hand, Vector3.zero);
        ps.rifleMuzzle = Mesh("RifleMuzzle", ps.rifle.transform, new Vector3(0f, 0.05f, 0.8f));
        ps.machineGun = Mesh("PlayerMachineGun", hand, Vector3.zero);
        ps.machineGunMuzzle = Mesh("MachineGunMuzzle", ps.machineGun.transform, new Vector3(0f, 0.05f, 0.9f));
        ps.briefcase = Mesh("Briefcase", hand, new Vector3(0f, -0.3f, 0f));
        // The probe and shot: a trigger reaching ahead of the player, on while aiming or shooting.
        // Its own kinematic body keeps what it touches from reaching the player's script; it
        // starts clear of the player's colliders. On "Ignore Raycast", so that the zombie level's
        // raycast bullet, fired with it, flies through it.
        ps.bullet = Obj("BulletPlayer", pt, Vector3.zero, "BulletPlayer", "Ignore Raycast");
        Rigidbody shotBody = ps.bullet.AddComponent<Rigidbody>();
        shotBody.isKinematic = true;
        shotBody.useGravity = false;
        BoxCollider shot = ps.bullet.AddComponent<BoxCollider>();
        shot.isTrigger = true;
        shot.center = new Vector3(0f, 1.2f, 11.5f);
        shot.size = new Vector3(0.5f, 0.5f, 20f);
        ps.bulletPosition = Obj("BulletPosition", hand, new Vector3(0f, 0.05f, 0.3f));
        Obj("Radar", pt).AddComponent<RadarScript>();
        ps.radarCarCamera = Obj("RadarCarCamera", pt, new Vector3(0f, 60f, 0f));
        ps.radarCarCamera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        ps.radarCarCamera.AddComponent<Camera>();
        Mesh("MapPlayerMarker", pt, new Vector3(0f, 100f, 0f)).transform.localScale = new Vector3(20f, 20f, 0.5f);
        Mesh("BackSprite", pt, new Vector3(0f, -10.3f, 0f)).tag = "BackSprite";
        ps.playerFakeTransform = Obj("PlayerFake", null, start).transform;

        ps.policeCarAdditional = new GameObject[0];
        ps.animControll = animator;
        ps.currentRunEnergy = 0f;
        ps.currentRunEnergyCoefMulty = 1f;
        ps.cameraPoint = core.cameraPoint.transform;
        ps.mainCamera = core.mainCamera;
        ps.gameControllerScript = gc;
        gc.playerScript = ps;

        // The HUD.
        GameObject canvasGame = Ui("CanvasGame", null);
        ((RectTransform)canvasGame.transform).sizeDelta = new Vector2(1280f, 720f);
        Transform hud = canvasGame.transform;
        core.canvasGame = canvasGame;
        ps.gameCanvas = (RectTransform)hud;

        Slider health = Ui("HealthSlider", hud).AddComponent<Slider>();
        health.value = 1f;
        ps.healthSlider = health;
        ps.sliderRun = Img("RunIndicator", hud);
        ps.sliderRun.fillAmount = 0f;
        ps.currentMoneyText = Text("MoneyText", hud, "$ 0");
        ps.currentTimeText = Text("TimeText", hud, "00:00");
        ps.missionInfo = Text("MissionText", hud);
        ps.bulletText = Text("BulletText", hud);
        GameObject stars = Ui("Stars", hud);
        for (int i = 1; i <= 5; i++)
        {
            Img("Star" + i, stars.transform);
        }
        ps.stars = stars;
        ps.textImageMessageHelp = Img("TextImageMessageHelp", hud).gameObject;
        Text("MessageHelpText", ps.textImageMessageHelp.transform);
        ps.pistolAim = Img("PistolAim", hud).gameObject;
        ArrowScript arrow = Img("WaypointArrow", hud).gameObject.AddComponent<ArrowScript>();
        arrow.arrow = arrow.gameObject;
        arrow.player = core.cameraPoint;
        arrow.target = new GameObject[0];
        core.arrow = arrow;
        ps.carSppedText = Text("CarSpeedText", hud).gameObject;
        ps._CarFuelSlider = Ui("CarFuelSlider", hud);
        Ui("FuelSlider", ps._CarFuelSlider.transform).AddComponent<Slider>().value = 1f;
        Img("MenuButton", hud);                                        // GameController.SwitchToMenuMain

        // The touch controls. Images are switched by their tags when the player gets in or out of a car.
        GameObject controls = Ui("EasyTouchControlsCanvas", hud);
        Transform etc = controls.transform;
        ps.canvasControl = controls;

        ps.joystickScript = OnFootStick("JoystickWalk", etc, ps);
        ps.joystickShootScript = OnFootStick("JoystickShoot", etc, ps);
        ps.joystickShootScript.enabled = false;

        // The car stick only steers (CarController reads it); the camera follow values are the package's.
        ETCJoystick carStick = Img("JoystickCar", etc, "CarControl").gameObject.AddComponent<ETCJoystick>();
        carStick.tmSpeed = 0f;
        carStick.isTurnAndMove = false;
        carStick.followHeight = 3f;
        carStick.followDistance = 7f;
        carStick.enabled = false;
        ps.joystickCarScript = carStick;

        // The touch pad turns the camera point (or, in a tank, the turret).
        ETCTouchPad pad = Img("TouchPad", etc).gameObject.AddComponent<ETCTouchPad>();
        pad.axisX.directTransform = core.cameraPoint.transform;
        pad.onMove.AddListener(ps.MovingByTouchPad);
        ps.touchPadBarrelTankScript = pad;

        ps.touchPadStrikeScript = Img("TouchPadStrike", etc, "PersonControl").gameObject;
        ps.touchPadShootScript = Img("TouchPadShoot", etc, "PersonControl").gameObject;
        ps.iconStrike = Img("IconStrike", etc, "PersonControl").gameObject;    // StartJabAnimation
        ps.iconKick = Img("IconKick", etc, "PersonControl").gameObject;        // StartKickAnimation
        ps.iconShoot = Img("IconShoot", etc, "PersonControl").gameObject;      // ShootPistol / ShootMachineGun
        Img("RunButton", etc, "PersonControl");                                // ClickRunButton
        Transform weaponButton = Img("WeaponButton", etc, "PersonControl").transform;   // SetWeaponState(true)
        ps.iconHand = Img("IconHand", weaponButton).gameObject;
        ps.iconBat = Img("IconBat", weaponButton).gameObject;
        ps.iconPistol = Img("IconPistol", weaponButton).gameObject;
        ps.iconRifle = Img("IconRifle", weaponButton).gameObject;
        ps.iconMachinGun = Img("IconMachinGun", weaponButton).gameObject;
        ps.iconCar = Img("IconCar", etc).gameObject;                           // SitInCar
        Img("GasPedal", etc, "CarControl");                                    // StartDrive(true), StopDrive
        Img("BackPedal", etc, "CarControl");                                   // StartDrive(false), StopDrive
        Img("TankFireButton", etc, "TankControl");                             // TankFire

        // Game over.
        GameObject canvasGameOver = Ui("CanvasGameOver", null);
        Text("GameOverText", canvasGameOver.transform, "GAME OVER");
        canvasGameOver.SetActive(false);
        ps.canvasGameOver = canvasGameOver;

        // The menus; the main one shows when the menu canvas is on.
        GameObject canvasMenu = Ui("CanvasMenuMain", null);
        gc.canvasMenuMain = canvasMenu;
        gc.canvasGame = canvasGame;
        gc.mapTargetLocation = BuildMenus(canvasMenu.transform, pt);
        canvasMenu.SetActive(false);

        GUIManager guiManager = Obj("GUIManager").AddComponent<GUIManager>();
        guiManager.MiniMapTexture = new RenderTexture(256, 256, 16);
        guiManager.MiniMapMaterial = new Material();

        return core;
    }

    /// <summary>A stick that walks and turns the player (walking or shooting), wired to its public methods.</summary>
    static ETCJoystick OnFootStick(string name, Transform etc, PlayerScript ps)
    {
        ETCJoystick stick = Img(name, etc, "PersonControl").gameObject.AddComponent<ETCJoystick>();
        stick.tmSpeed = 6f;
        stick.isTurnAndMove = true;
        stick.axisX.directTransform = ps.transform;
        stick.axisY.directTransform = ps.transform;
        stick.onMove.AddListener(ps.MovingByJoyStick);
        stick.onMoveEnd.AddListener(ps.StartStopAnimation);
        return stick;
    }

    /// <summary>The menus under the menu canvas; returns the map's target marker.</summary>
    static GameObject BuildMenus(Transform menu, Transform player)
    {
        LangMainMenuScript main = Ui("MainMenu", menu).AddComponent<LangMainMenuScript>();
        Transform t = main.transform;
        main.mainTitle = Text("MainMenuTitle", t);
        main.playGame = Text("PlayGameText", Img("PlayGameButton", t).transform);      // GameController.SwitchToGameMain
        main.options = Text("OptionsText", Img("OptionsButton", t).transform);
        main.exitGame = Text("ExitGameText", Img("ExitGameButton", t).transform);      // MainPlayer.ExitApp
        main.mapGame = Text("MapGameText", Img("MapGameButton", t).transform);

        LangOptionsMenuScript options = Ui("OptionsMenu", menu).AddComponent<LangOptionsMenuScript>();
        t = options.transform;
        options.mainTitle = Text("OptionsTitle", t);
        options.lang = Text("LanguageText", Img("LanguageButton", t).transform);
        options.deleteGame = Text("DeleteGameText", Img("DeleteGameButton", t).transform);
        options.returnT = Text("OptionsReturnText", Img("OptionsReturnButton", t).transform);
        options.gameObject.SetActive(false);

        LangSelectMenuScript select = Ui("SelectLanguageMenu", menu).AddComponent<LangSelectMenuScript>();
        t = select.transform;
        select.mainTitle = Text("SelectLanguageTitle", t);
        select.langEng = Text("LangEngText", Img("LangEngButton", t).transform);
        select.langRus = Text("LangRusText", Img("LangRusButton", t).transform);
        select.langEsp = Text("LangEspText", Img("LangEspButton", t).transform);
        select.returnT = Text("SelectLanguageReturnText", Img("SelectLanguageReturnButton", t).transform);
        select.gameObject.SetActive(false);

        LangShopMenuScript shop = Ui("ShopMenu", menu).AddComponent<LangShopMenuScript>();
        t = shop.transform;
        shop.mainTitle = Text("ShopTitle", t);
        shop.shop = Text("ShopText", Img("ShopButton", t).transform);
        shop.restore = Text("RestoreText", Img("RestoreButton", t).transform);
        shop.messageText = Text("ShopMessageText", t);
        shop.returnT = Text("ShopReturnText", Img("ShopReturnButton", t).transform);
        shop.gameObject.SetActive(false);

        LangYesNoMenuScript yesNo = Ui("DeleteGameYesNoMenu", menu).AddComponent<LangYesNoMenuScript>();
        yesNo.mainTitle = Text("DeleteGameTitle", yesNo.transform);
        yesNo.yesT = Text("DeleteGameYesText", Img("DeleteGameYesButton", yesNo.transform).transform);
        yesNo.noT = Text("DeleteGameNoText", Img("DeleteGameNoButton", yesNo.transform).transform);
        yesNo.gameObject.SetActive(false);

        LangHospitalYesNoScript hospital = Ui("HospitalYesNoMenu", menu).AddComponent<LangHospitalYesNoScript>();
        hospital.mainTitle = Text("HospitalTitle", hospital.transform);
        hospital.yesT = Text("HospitalYesText", Img("HospitalYesButton", hospital.transform).transform);
        hospital.noT = Text("HospitalNoText", Img("HospitalNoButton", hospital.transform).transform);
        hospital.gameObject.SetActive(false);

        LangPizzaYesNoScript pizza = Ui("PizzaYesNoMenu", menu).AddComponent<LangPizzaYesNoScript>();
        pizza.mainTitle = Text("PizzaTitle", pizza.transform);
        pizza.yesT = Text("PizzaYesText", Img("PizzaYesButton", pizza.transform).transform);
        pizza.noT = Text("PizzaNoText", Img("PizzaNoButton", pizza.transform).transform);
        pizza.gameObject.SetActive(false);

        LangGasStationYesNoScript gas = Ui("GasStationYesNoMenu", menu).AddComponent<LangGasStationYesNoScript>();
        gas.mainTitle = Text("GasStationTitle", gas.transform);
        gas.yesT = Text("GasStationYesText", Img("GasStationYesButton", gas.transform).transform);
        gas.noT = Text("GasStationNoText", Img("GasStationNoButton", gas.transform).transform);
        gas.gameObject.SetActive(false);

        // The map: a camera high over the city, the player's marker (under the player) and the target's.
        LangMapMenuScript map = Ui("MapMenu", menu).AddComponent<LangMapMenuScript>();
        t = map.transform;
        map.returnT = Text("MapReturnText", Img("MapReturnButton", t).transform);
        map.HospitalString = Text("MapHospitalText", t);
        map.PoliceString = Text("MapPoliceText", t);
        map.PizzaString = Text("MapPizzaText", t);
        map.HasString = Text("MapGasStationText", t);
        map.YourPositionString = Text("MapYourPositionText", t);
        map.NextMissiionString = Text("MapNextMissionText", t);
        map.DrugDealerString = Text("MapDrugDealerText", t);
        map.OfficeString = Text("MapOfficeText", t);
        map.MarketString = Text("MapMarketText", t);
        map.SupermarketString = Text("MapSupermarketText", t);
        map.WarehouseString = Text("MapWarehouseText", t);
        map.FactoryString = Text("MapFactoryText", t);
        map.TankString = Text("MapTankText", t);
        Img("MapPlusButton", t);              // SetPlus
        Img("MapMinusButton", t);             // SetMinus
        Img("MapYourPositionButton", t);      // SetCurrentLocation
        Img("MapTargetButton", t);            // SetTargetLocation
        map.cameraMap = Obj("MapCamera", t, new Vector3(0f, 300f, 0f));
        map.cameraMap.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        map.cameraMap.AddComponent<Camera>();
        // The touch pad pans the map camera; MoveCamera keeps it within the map's bounds.
        ETCTouchPad pad = Img("MapTouchPad", t).gameObject.AddComponent<ETCTouchPad>();
        foreach (ETCAxis axis in new[] { pad.axisX, pad.axisY })
        {
            axis.directTransform = map.cameraMap.transform;
            axis.directAction = ETCAxis.DirectAction.Translate;
            axis.speed = 200f;
        }
        pad.onMove.AddListener(delegate { map.MoveCamera(); });
        map.currentLocation = player.Find("MapPlayerMarker").gameObject;
        map.targetLocation = Mesh("MapTargetMarker", null, new Vector3(0f, 100f, 0f));
        map.targetLocation.transform.localScale = new Vector3(20f, 20f, 0.5f);
        map.gameObject.SetActive(false);
        return map.targetLocation;
    }

    /// <summary>Where the i-th city door stands: two rows south of the start, three doors north.</summary>
    static Vector3 CityDoorPosition(int i)
    {
        float[] rowX = { -56f, -48f, -32f, -24f, -16f, -8f, 0f, 8f, 16f };
        if (i < 9)
        {
            return new Vector3(rowX[i], 0f, -28f);
        }
        if (i < 18)
        {
            return new Vector3(rowX[i - 9], 0f, -50f);
        }
        return new Vector3(-16f + 16f * (i - 18), 0f, 40f);
    }

    /// <summary>
    /// The target of waypoint n stands at the door that completes it: the first door into a house
    /// numbered n or later, or an exit door numbered after n; past the last, the final door.
    /// </summary>
    static Vector3 TargetPosition(int n, Dictionary<int, Vector3> doorPositions, Vector3 finalDoor)
    {
        int best = -1;
        foreach (int number in InDoors)
        {
            if (number >= n && (best < 0 || number < best))
            {
                best = number;
            }
        }
        foreach (int number in ExitDoors.Values)
        {
            if (number > n && (best < 0 || number < best))
            {
                best = number;
            }
        }
        return best < 0 ? finalDoor : doorPositions[best];
    }

    static DoorHouseInOutScript HouseDoor(string name, Transform parent, Vector3 position, int number, GameControllerScript gc, GameObject city, GameObject house, Transform[] cameraPoints)
    {
        GameObject go = Mesh(name, parent, position);
        Audio(go, 1);
        Trigger(go, new Vector3(2f, 2.5f, 1f));
        DoorHouseInOutScript door = go.AddComponent<DoorHouseInOutScript>();
        door.doorNumberInGameMission = number;
        door.controlScript = gc;
        door.city = city;
        door.house = house;
        door.cameraPoints = cameraPoints;
        return door;
    }

    static void Pickup(string name, Transform parent, Vector3 position, string tag)
    {
        GameObject go = Mesh(name, parent, position);
        go.tag = tag;
        Trigger(go, new Vector3(0.5f, 0.5f, 0.5f));
    }

    static BoxCollider Trigger(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, size.y / 2f, 0f);
        box.size = size;
        return box;
    }
}
