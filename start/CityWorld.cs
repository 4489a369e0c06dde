// The start's city world (scene 0): roads and traffic, cars, the tank, police, pedestrians, the dollar
// pack and buildings, as Unity's scene file and inspector hold them. CityScene.Build calls Build after
// it has made the player; the camera, GameController, HUD, menus and doors are CityScene's.
//
// Layout (metres from the player's start, +z north): a ring road at ±64 driven clockwise with an
// avenue at x = 24 going north; the avenue and the north ring meet at a crossroad (lane "RoadN2",
// the main road). A sidewalk ring at ±16 around the start. Buildings and trees in the blocks between.
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using static SceneKit;

public static class CityWorld
{
    public class Parts
    {
        public GameObject root;                          // "City"
        public GameObject cars;                          // "Cars": every car below it (PlayerScript.cars)
        public TrafficController trafficController;
        public GameObject roadLines;                     // TrafficController.roadLineParent
        public RoadLineScript[] roadLanes;               // W, N1, M, N2, E, S1, S2
        public RoadLineScript crossRoad;                 // "RoadN2": N1 and the avenue M both lead into it
        public GameObject carPool;                       // TrafficController.carListParentConteiner
        public CarScript[] navCars;                      // the pool's ordinary cars, "NavCar1".. (each beside its drive car)
        public CarPlayerScript[] driveCars;              // "DriveCar1".., the same order
        public CarScript policeCar;                      // "PoliceCar", in the pool
        public PoliceWalkScript[] policeOfficers;        // the pool police car's officers
        public CarScript parkedCar;                      // "ParkedCar": stealable, standing near the start, with a driver
        public CarPlayerScript parkedCarDrive;           // "ParkedCarDrive"
        public CarScript tank;                           // "Tank": nav tank, standing near the start
        public CarPlayerScript tankDrive;                // "TankDrive"
        public TankShoot tankShoot;                      // "TankShell"
        public GameObject policeCarFirstAdditional;      // PlayerScript.policeCarFirstAdditional
        public GameObject[] policeCarAdditional;         // PlayerScript.policeCarAdditional
        public GameObject helicopter;                    // PlayerScript.helicopter
        public GameObject zones;                         // PlayerScript.zones
        public TrafficPeopleController trafficPeopleController;
        public GameObject walkLines;                     // TrafficPeopleController.walkLineParent
        public RoadLineScript[] walkLanes;               // N, E, S, W
        public GameObject peoplePool;                    // peopleListParentConteiner
        public WalkinPersonScript[] walkers;             // the pool: "Walker1".."Walker3", "KnifeMan"
        public WalkinPersonScript knifeMan;
        public WalkinPersonScript talker;                // "Talker": standing, talking on the phone
        public WalkinPersonScript pistolMan;             // "PistolMan": standing, armed
        public WalkinPersonScript policeman;             // "Policeman", with a disabled PoliceWalkScript ahead of it
        public WalkinPersonScript[] gangsters;           // "Gangster1", "Gangster2", guarding the dollar pack
        public DollarPackScript dollarPack;              // "DollarPack"
        public GameObject[] buildings;
        public GameObject[] trees;
    }

    const float LaneY = 0f;

    public static Parts Build(Transform player)
    {
        Parts p = new Parts();
        Vector3 origin = new Vector3(player.position.x, 0f, player.position.z);
        p.root = Obj("City", null, origin);
        Transform city = p.root.transform;

        // Buildings and trees
        p.buildings = new GameObject[4];
        p.buildings[0] = Building("Building1", city, new Vector3(-40f, 5f, 40f));
        p.buildings[1] = Building("Building2", city, new Vector3(-40f, 5f, -40f));
        p.buildings[2] = Building("Building3", city, new Vector3(44f, 5f, 0f));
        p.buildings[3] = Building("Building4", city, new Vector3(44f, 5f, 40f));
        p.trees = new GameObject[2];
        p.trees[0] = Tree("Tree1", city, new Vector3(-28f, 0f, 24f));
        p.trees[1] = Tree("Tree2", city, new Vector3(8f, 0f, 28f));

        // Road lanes
        p.roadLines = Obj("RoadLines", city, Vector3.zero, "Untagged", "Road");
        Transform roads = p.roadLines.transform;
        p.roadLanes = new RoadLineScript[7];
        p.roadLanes[0] = Lane("RoadW", roads, 1, "Road", new Vector3(-64f, LaneY, -58f), new Vector3(-64f, LaneY, 58f), 10f);
        p.roadLanes[1] = Lane("RoadN1", roads, 2, "Road", new Vector3(-58f, LaneY, 64f), new Vector3(20f, LaneY, 64f), 10f);
        p.roadLanes[2] = Lane("RoadM", roads, 1, "Road", new Vector3(24f, LaneY, -58f), new Vector3(24f, LaneY, 60f), 10f);
        p.roadLanes[3] = Lane("RoadN2", roads, 2, "Road", new Vector3(28f, LaneY, 64f), new Vector3(58f, LaneY, 64f), 10f);
        p.roadLanes[4] = Lane("RoadE", roads, 7, "Road", new Vector3(64f, LaneY, 58f), new Vector3(64f, LaneY, -58f), 10f);
        p.roadLanes[5] = Lane("RoadS1", roads, 8, "Road", new Vector3(58f, LaneY, -64f), new Vector3(28f, LaneY, -64f), 10f);
        p.roadLanes[6] = Lane("RoadS2", roads, 8, "Road", new Vector3(20f, LaneY, -64f), new Vector3(-58f, LaneY, -64f), 10f);
        p.crossRoad = p.roadLanes[3];
        p.crossRoad._IsMainRoad = true;
        // Cars slow down at the ends of the lanes that lead into the crossroad, so that crossing it
        // takes longer than the 2 s that CarScript holds it, and speed up again on the lane after it.
        foreach (RoadLineScript into in new[] { p.roadLanes[1], p.roadLanes[2] })
        {
            into.transform.GetChild(into.transform.childCount - 1).GetComponent<WayPointCarScript>()._IsLowSpeedBeforeAction = true;
        }
        p.roadLanes[4].transform.GetChild(0).GetComponent<WayPointCarScript>()._IsUpSpeed = true;

        // Walk lanes
        p.walkLines = Obj("WalkLines", city, Vector3.zero);
        Transform walks = p.walkLines.transform;
        p.walkLanes = new RoadLineScript[4];
        p.walkLanes[0] = Lane("WalkN", walks, 1, null, new Vector3(-14f, LaneY, 16f), new Vector3(14f, LaneY, 16f), 4f);
        p.walkLanes[1] = Lane("WalkE", walks, 1, null, new Vector3(16f, LaneY, 14f), new Vector3(16f, LaneY, -14f), 4f);
        p.walkLanes[2] = Lane("WalkS", walks, 1, null, new Vector3(14f, LaneY, -16f), new Vector3(-14f, LaneY, -16f), 4f);
        p.walkLanes[3] = Lane("WalkW", walks, 1, null, new Vector3(-16f, LaneY, -14f), new Vector3(-16f, LaneY, 14f), 4f);

        // Cars. The pool's cars wait in a far lot until TrafficController takes them up.
        p.cars = Obj("Cars", city, Vector3.zero);
        Transform cars = p.cars.transform;
        p.carPool = Obj("CarPool", cars, Vector3.zero);
        Transform pool = p.carPool.transform;
        p.navCars = new CarScript[3];
        p.driveCars = new CarPlayerScript[3];
        for (int i = 0; i < 3; i++)
        {
            Transform pair = Obj("CarPair" + (i + 1), pool, new Vector3(-100f + 12f * i, 0f, -100f)).transform;
            p.navCars[i] = NavCar("NavCar" + (i + 1), pair, Vector3.zero);
            p.driveCars[i] = DriveCar("DriveCar" + (i + 1), pair, Vector3.zero, p.navCars[i]);
        }
        p.policeCar = PoliceCar("PoliceCar", pool, new Vector3(-64f, 0f, -100f), 2, out p.policeOfficers);

        // A stealable car and the tank, standing near the start.
        Transform parked = Obj("ParkedCarPair", cars, new Vector3(8f, 0f, -8f)).transform;
        p.parkedCar = NavCar("ParkedCar", parked, Vector3.zero);
        p.parkedCarDrive = DriveCar("ParkedCarDrive", parked, Vector3.zero, p.parkedCar);
        Transform tankPair = Obj("TankPair", cars, new Vector3(-8f, 0f, -8f)).transform;
        p.tank = NavTank("Tank", tankPair, Vector3.zero);
        p.tankDrive = DriveTank("TankDrive", tankPair, Vector3.zero, p.tank, out p.tankShoot);

        // The mission cars (CarPlayerScript.MissionNumber 8, 18, 21), to be driven into doors 11, 27
        // and 35: each stands a few metres south of the mission target before the one it starts (at
        // CityScene's doors 9, 25 and 33), beyond the radar's 30 m from the start and the parked car.
        int[] missions = { 8, 18, 21 };
        Vector3[] missionSpots = { new Vector3(-8f, 0f, -38f), new Vector3(-4f, 0f, -58f), new Vector3(-12f, 0f, 32f) };
        for (int i = 0; i < 3; i++)
        {
            Transform pair = Obj("MissionCar" + missions[i] + "Pair", cars, missionSpots[i]).transform;
            DriveCar("MissionCar" + missions[i] + "Drive", pair, Vector3.zero, NavCar("MissionCar" + missions[i], pair, Vector3.zero)).MissionNumber = missions[i];
        }

        // Police cars that the wanted level calls in; off until then.
        PoliceWalkScript[] officers;
        p.policeCarFirstAdditional = PoliceCar("PoliceCarFirstAdditional", cars, new Vector3(-90f, 0f, 0f), 2, out officers).gameObject;
        p.policeCarFirstAdditional.SetActive(false);
        p.policeCarAdditional = new GameObject[2];
        p.policeCarAdditional[0] = PoliceCar("PoliceCarAdditional1", cars, new Vector3(90f, 0f, -30f), 1, out officers).gameObject;
        p.policeCarAdditional[1] = PoliceCar("PoliceCarAdditional2", cars, new Vector3(90f, 0f, 30f), 1, out officers).gameObject;
        p.policeCarAdditional[0].SetActive(false);
        p.policeCarAdditional[1].SetActive(false);

        p.helicopter = Obj("Helicopter", city, new Vector3(0f, 30f, 0f));
        Mesh("HelicopterMesh", p.helicopter.transform, Vector3.zero);
        p.zones = Obj("Zones", city, Vector3.zero);
        Obj("Zone1", p.zones.transform, new Vector3(-32f, 0f, 0f));
        Obj("Zone2", p.zones.transform, new Vector3(32f, 0f, 0f));

        // Pedestrians: the pool walks the sidewalk ring; the others stand.
        p.peoplePool = Obj("People", city, Vector3.zero);
        Transform people = p.peoplePool.transform;
        GameObject walkN = p.walkLanes[0].gameObject;
        p.walkers = new WalkinPersonScript[4];
        for (int i = 0; i < 3; i++)
        {
            p.walkers[i] = Person("Walker" + (i + 1), people, new Vector3(-100f + 4f * i, 0f, 100f), "Enemy", walkN, 5);
            p.walkers[i].isMale = i != 1;
        }
        p.walkers[0].batForTake = Pickup("BatForTake", p.walkers[0].transform, "Bat");
        p.knifeMan = Person("KnifeMan", people, new Vector3(-88f, 0f, 100f), "Enemy", walkN, 5);
        p.knifeMan.isHaveKnife = true;
        p.knifeMan.knife = Mesh("Knife", Hand(p.knifeMan.transform), Vector3.zero);
        p.walkers[3] = p.knifeMan;

        Transform standing = Obj("Pedestrians", city, Vector3.zero).transform;
        p.talker = Person("Talker", standing, new Vector3(-8f, 0f, 18f), "Untagged", walkN, 5);
        p.talker.isTalking = true;
        p.talker.canFight = false;
        p.talker.isMale = false;

        p.pistolMan = Person("PistolMan", standing, new Vector3(8f, 0f, -18f), "Enemy", p.walkLanes[2].gameObject, 6);
        p.pistolMan.isTalking = true;
        p.pistolMan.isHavePistol = true;
        GameObject pistol;
        p.pistolMan.bullet = PistolWithBullet(p.pistolMan.transform, p.pistolMan.distanceStartShoot, out pistol);
        // WalkinPersonScript.SetShoot pushes its bullet by the bullet's own body.
        Rigidbody bulletBody = p.pistolMan.bullet.AddComponent<Rigidbody>();
        bulletBody.isKinematic = true;
        bulletBody.useGravity = false;
        p.pistolMan.pistol = pistol;
        p.pistolMan.bulletPosition = Obj("PoliceBulletPosition", pistol.transform);
        p.pistolMan.pistolForTake = Pickup("PistolForTake", p.pistolMan.transform, "Pistol");
        p.pistolMan.bulletMag = Pickup("PistolManBulletMag", p.pistolMan.transform, "BulletMag");
        p.pistolMan.bulletsMagCount = 1;

        p.policeman = Person("Policeman", standing, new Vector3(-18f, 0f, -8f), "Enemy", p.walkLanes[3].gameObject, 5, true);
        p.policeman.isTalking = true;
        p.policeman.isPoliceMan = true;
        PoliceWalkScript policeWalk = p.policeman.GetComponent<PoliceWalkScript>();
        policeWalk.bullet = PistolWithBullet(p.policeman.transform, policeWalk.distanceStartShoot, out pistol);

        p.gangsters = new WalkinPersonScript[2];
        p.gangsters[0] = Person("Gangster1", standing, new Vector3(-36f, 0f, 3f), "Enemy", p.walkLanes[3].gameObject, 5);
        p.gangsters[1] = Person("Gangster2", standing, new Vector3(-36f, 0f, -3f), "Enemy", p.walkLanes[3].gameObject, 5);
        foreach (WalkinPersonScript gangster in p.gangsters)
        {
            gangster.isTalking = true;
            gangster.transform.LookAt(player);
        }

        GameObject pack = Mesh("DollarPack", city, new Vector3(-36f, 0.5f, 0f));
        pack.AddComponent<BoxCollider>().isTrigger = true;
        p.dollarPack = pack.AddComponent<DollarPackScript>();
        p.dollarPack._needKillGangsters = p.gangsters;
        GameObject controller = GameObject.Find("GameController");
        if (controller != null)
        {
            p.dollarPack.gameScript = controller.GetComponent<GameControllerScript>();
        }

        // The traffic controllers
        PlayerScript playerScript = player.GetComponent<PlayerScript>();
        p.trafficController = Obj("TrafficController", city, Vector3.zero).AddComponent<TrafficController>();
        p.trafficController.PlayerTransform = player;
        p.trafficController.playerScr = playerScript;
        p.trafficController.roadLineParent = p.roadLines;
        p.trafficController.carListParentConteiner = p.carPool;
        p.trafficController.peopleListParentConteiner = p.peoplePool;
        p.trafficPeopleController = Obj("TrafficPeopleController", city, Vector3.zero).AddComponent<TrafficPeopleController>();
        p.trafficPeopleController.PlayerTransform = player;
        p.trafficPeopleController.playerScr = playerScript;
        p.trafficPeopleController.walkLineParent = p.walkLines;
        p.trafficPeopleController.peopleListParentConteiner = p.peoplePool;
        return p;
    }

    /// <summary>A building on layer "Building": a mesh and an 8 x 10 x 8 box (the zombie level has them too).</summary>
    public static GameObject Building(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent, position, "Untagged", "Building");
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().size = new Vector3(8f, 10f, 8f);
        return go;
    }

    static GameObject Tree(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent, position, "Untagged", "Tree");
        go.AddComponent<MeshRenderer>();
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 2f, 0f);
        capsule.height = 4f;
        return go;
    }

    /// <summary>A lane from one point to another: its children are its points, "Point0".., each a WayPoint trigger.</summary>
    static RoadLineScript Lane(string name, Transform parent, int direction, string layer, Vector3 from, Vector3 to, float spacing)
    {
        GameObject go = Obj(name, parent, Vector3.zero, "Untagged", layer);
        RoadLineScript lane = go.AddComponent<RoadLineScript>();
        lane._DirectionMoving = direction;
        int count = Mathf.RoundToInt(Vector3.Distance(from, to) / spacing) + 1;
        for (int i = 0; i < count; i++)
        {
            GameObject point = Obj("Point" + i, go.transform, Vector3.Lerp(from, to, i / (float)(count - 1)), "WayPoint", layer);
            point.AddComponent<WayPointCarScript>();
            BoxCollider box = point.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2f, 2f, 2f);
        }
        return lane;
    }

    /// <summary>A part that flies off when the car blows up: a mesh with its collider off until then.</summary>
    static GameObject Part(string name, Transform parent, Vector3 position, Vector3 size)
    {
        GameObject go = Mesh(name, parent, position);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.enabled = false;
        return go;
    }

    static GameObject Driver(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent, position);
        go.AddComponent<DriverScript>();
        Anim(go, "Drive", "Drive", "PullOutCar", "PullOutCar");
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.mass = 80f;
        body.drag = 2f;
        body.useGravity = false;
        Obj("DriverMesh", go.transform).AddComponent<SkinnedMeshRenderer>();
        return go;
    }

    /// <summary>The nav side of a car, on layer "Car": NavMeshAgent, CarScript (AudioSources stop, beep, blow, strike, pass), CarBlow, wheels, meshes.</summary>
    static CarScript NavCarBody(string name, Transform parent, Vector3 position, bool police)
    {
        GameObject go = Obj(name, parent, position, "Untagged", "Car");
        CarScript car = go.AddComponent<CarScript>();
        NavMeshAgent nav = go.AddComponent<NavMeshAgent>();
        nav.speed = 15f;
        nav.acceleration = 30f;
        nav.angularSpeed = 360f;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        body.mass = 1000f;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, 0.75f, 0f);
        box.size = new Vector3(2f, 1.5f, 4.5f);
        Audio(go, 5);

        Transform t = go.transform;
        car.highPolyMesh = Obj("HighPoly", t);
        Transform high = car.highPolyMesh.transform;
        car.lowPolyMesh = Mesh("LowPoly", t, Vector3.zero);
        car.carFireNav = Obj("Fire", t, new Vector3(0f, 1f, 1.5f));
        car.carFireNav.AddComponent<ParticleSystem>();
        car.carFireNav.SetActive(false);
        car.policeManInCar = new GameObject[0];

        CarBlow blow = go.AddComponent<CarBlow>();
        blow.isPoliceCar = police;
        blow.body = Part("Body", high, new Vector3(0f, 0.6f, 0f), new Vector3(2f, 1f, 4.5f));
        GameObject bodyMesh = Mesh("BodyMesh", blow.body.transform, Vector3.zero);
        GameObject damaged1 = Mesh("BodyMeshDamaged1", blow.body.transform, Vector3.zero);
        GameObject damaged2 = Mesh("BodyMeshDamaged2", blow.body.transform, Vector3.zero);
        damaged1.SetActive(false);
        damaged2.SetActive(false);
        if (!police)
        {
            car.carMeshNav = bodyMesh;
            car.carMesh1Nav = damaged1;
            car.carMesh2Nav = damaged2;
            blow.roof = Part("Roof", high, new Vector3(0f, 1.4f, -0.3f), new Vector3(1.8f, 0.1f, 2f));
            blow.doorLeft = Part("DoorLeft", high, new Vector3(-1f, 0.8f, 0.3f), new Vector3(0.1f, 0.8f, 1.2f));
            blow.doorRight = Part("DoorRight", high, new Vector3(1f, 0.8f, 0.3f), new Vector3(0.1f, 0.8f, 1.2f));
            blow.hood = Part("Hood", high, new Vector3(0f, 1f, 1.6f), new Vector3(1.8f, 0.1f, 1.2f));
            blow.bumperB = Part("BumperBack", high, new Vector3(0f, 0.4f, -2.2f), new Vector3(2f, 0.4f, 0.2f));
        }

        blow.wheelList = new GameObject[4];
        string[] wheelNames = { "WheelFrontLeft", "WheelFrontRight", "WheelRearLeft", "WheelRearRight" };
        Vector3[] wheelPositions = { new Vector3(-0.9f, 0.35f, 1.4f), new Vector3(0.9f, 0.35f, 1.4f), new Vector3(-0.9f, 0.35f, -1.4f), new Vector3(0.9f, 0.35f, -1.4f) };
        for (int i = 0; i < 4; i++)
        {
            GameObject wheel = Mesh(wheelNames[i], t, wheelPositions[i]);
            wheel.AddComponent<WheelCarScript>()._IsFrontWheel = i < 2;
            CapsuleCollider capsule = wheel.AddComponent<CapsuleCollider>();
            capsule.radius = 0.35f;
            capsule.height = 0.7f;
            capsule.direction = 0;
            capsule.enabled = false;
            blow.wheelList[i] = wheel;
        }
        return car;
    }

    /// <summary>Where the player waits round the car before sitting in (index 3 is the driver's door), and where the player gets out.</summary>
    static void SeatPoints(CarScript car, float halfWidth, float halfLength)
    {
        Transform t = car.transform;
        Obj("WayPointToSeat0", t, new Vector3(0f, 0f, -halfLength - 1f), "WayPointToSeat");
        Obj("WayPointToSeat1", t, new Vector3(-halfWidth - 0.8f, 0f, -halfLength), "WayPointToSeat");
        Obj("WayPointToSeat2", t, new Vector3(-halfWidth - 0.8f, 0f, -1f), "WayPointToSeat");
        Obj("WayPointToSeat3", t, new Vector3(-halfWidth - 0.5f, 0f, 0.3f), "WayPointToSeat");
        Obj("WayPointToSeat4", t, new Vector3(-halfWidth - 0.8f, 0f, halfLength), "WayPointToSeat");
        car._PointExitCar = Obj("PointExitCar", t, new Vector3(-halfWidth - 1f, 0f, 0.3f)).transform;
        car.carRadarPoint = Obj("RadarPoint", t, Vector3.zero, "CarRadarPoint");
        car.carRadarPoint.SetActive(false);
    }

    /// <summary>An ordinary car that can be stolen: nav car with a driver; its drive car is made beside it by DriveCar.</summary>
    public static CarScript NavCar(string name, Transform parent, Vector3 position)
    {
        CarScript car = NavCarBody(name, parent, position, false);
        car.isCanBlow = true;
        SeatPoints(car, 1f, 2.25f);
        CarBlow blow = car.GetComponent<CarBlow>();
        blow.driver = Driver("Driver", car.highPolyMesh.transform, new Vector3(-0.4f, 0.5f, 0.3f));
        car.secondDriver = blow.driver;
        return car;
    }

    /// <summary>The drive side of a car, tagged "Player": CarController, Rigidbody, CarPlayerScript, a body box and a front capsule, a door and a driver.</summary>
    public static CarPlayerScript DriveCar(string name, Transform parent, Vector3 position, CarScript nav)
    {
        GameObject go = Obj(name, parent, position, "Player");
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.mass = 1000f;
        body.drag = 0.2f;
        go.AddComponent<CarController>();
        CarPlayerScript drive = go.AddComponent<CarPlayerScript>();
        drive.carNavScript = nav;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.75f, -0.5f);
        box.size = new Vector3(2f, 1.5f, 3.5f);
        CapsuleCollider front = go.AddComponent<CapsuleCollider>();
        front.center = new Vector3(0f, 0.75f, 1.8f);
        front.radius = 1f;
        front.height = 2f;
        front.direction = 0;
        Audio(go, 1);

        Transform t = go.transform;
        Transform bodyMeshes = Obj("Body", t, new Vector3(0f, 0.6f, 0f)).transform;
        nav.carMeshDrive = Mesh("BodyMesh", bodyMeshes, Vector3.zero);
        nav.carMesh1Drive = Mesh("BodyMeshDamaged1", bodyMeshes, Vector3.zero);
        nav.carMesh2Drive = Mesh("BodyMeshDamaged2", bodyMeshes, Vector3.zero);
        nav.carMesh1Drive.SetActive(false);
        nav.carMesh2Drive.SetActive(false);
        drive.door = Mesh("Door", t, new Vector3(-1f, 0.8f, 0.3f));
        drive.door.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
        drive.door.AddComponent<DoorOpenCloseScript>();
        Driver("Driver", t, new Vector3(-0.4f, 0.5f, 0.3f));
        Mesh("Wheels", t, Vector3.zero);
        return drive;
    }

    /// <summary>A police car (nav only, not stealable) with its officers sitting in it, off.</summary>
    public static CarScript PoliceCar(string name, Transform parent, Vector3 position, int officerCount, out PoliceWalkScript[] officers)
    {
        CarScript car = NavCarBody(name, parent, position, true);
        car._CanBeGanged = false;
        car._IsPoliceCar = true;
        car.isCanBlow = true;
        officers = new PoliceWalkScript[officerCount];
        car.policeManInCar = new GameObject[officerCount];
        for (int i = 0; i < officerCount; i++)
        {
            officers[i] = Officer(name + "Officer" + (i + 1), car.transform, new Vector3(i == 0 ? -0.4f : 0.4f, 0.4f, -0.3f));
            car.policeManInCar[i] = officers[i].gameObject;
            car.policeManInCar[i].SetActive(false);
        }
        return car;
    }

    static CarScript NavTank(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent, position, "Untagged", "Car");
        CarScript tank = go.AddComponent<CarScript>();
        tank.isTank = true;
        tank._IsHaveWheel = false;
        tank.policeManInCar = new GameObject[0];
        NavMeshAgent nav = go.AddComponent<NavMeshAgent>();
        nav.speed = 8f;
        nav.acceleration = 30f;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        body.mass = 10000f;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, 1.25f, 0f);
        box.size = new Vector3(3.5f, 2.5f, 7f);
        Audio(go, 5);
        tank.highPolyMesh = Mesh("HighPoly", go.transform, Vector3.zero);
        tank.lowPolyMesh = Mesh("LowPoly", go.transform, Vector3.zero);
        tank.carFireNav = Obj("Fire", go.transform, new Vector3(0f, 2f, 0f));
        tank.carFireNav.AddComponent<ParticleSystem>();
        tank.carFireNav.SetActive(false);
        SeatPoints(tank, 1.75f, 3.5f);
        return tank;
    }

    /// <summary>The drive tank: CarController, a heavy Rigidbody, CarPlayerScript (isTank), the turret with the shell (TankShoot), and the crush triggers tagged "TankTrigger".</summary>
    static CarPlayerScript DriveTank(string name, Transform parent, Vector3 position, CarScript nav, out TankShoot shoot)
    {
        GameObject go = Obj(name, parent, position, "Player");
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.mass = 10000f;
        body.drag = 1f;
        go.AddComponent<CarController>();
        CarPlayerScript drive = go.AddComponent<CarPlayerScript>();
        drive.carNavScript = nav;
        drive.isTank = true;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 1.25f, 0f);
        box.size = new Vector3(3.5f, 2.5f, 7f);

        Transform t = go.transform;
        Mesh("TankBody", t, Vector3.zero);
        drive.door = Mesh("Hatch", t, new Vector3(0f, 2.5f, 0f));
        drive.tankCameraPoint = Obj("TankCameraPoint", t, new Vector3(0f, 4f, -10f)).transform;
        TankTrigger("LeftTrigger", t, new Vector3(-2.5f, 1f, 0f), new Vector3(1.5f, 2f, 6f));
        TankTrigger("RightTrigger", t, new Vector3(2.5f, 1f, 0f), new Vector3(1.5f, 2f, 6f));
        TankTrigger("MiddleTrigger", t, new Vector3(0f, 1f, 4.5f), new Vector3(3f, 2f, 2f));

        // The turret model's axes: its local -y runs along the barrel (forward), its local z is up.
        // TankShoot fires the shell along its -up from the turret's own rotation.
        GameObject head = Mesh("TankHead", t, new Vector3(0f, 2.2f, 0f));
        head.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        GameObject muzzle = Obj("TankMuzzle", head.transform, new Vector3(0f, -4f, 0.2f));
        muzzle.AddComponent<ParticleSystem>();
        GameObject shell = Mesh("TankShell", head.transform, new Vector3(0f, -3.5f, 0.2f));
        Rigidbody shellBody = shell.AddComponent<Rigidbody>();
        shellBody.isKinematic = true;
        shellBody.useGravity = false;
        shellBody.mass = 10f;
        BoxCollider hit = shell.AddComponent<BoxCollider>();
        hit.isTrigger = true;
        hit.size = new Vector3(0.3f, 0.3f, 0.3f);
        BoxCollider wave = shell.AddComponent<BoxCollider>();
        wave.isTrigger = true;
        wave.size = new Vector3(6f, 6f, 6f);
        Audio(shell, 2);
        shoot = shell.AddComponent<TankShoot>();
        shoot.tankBody = body;
        shoot.tankHeadObject = head;
        shoot.tankMuzzle = muzzle;
        shoot.blowObject = Obj("TankBlow", t, Vector3.zero);
        shoot.blowObject.AddComponent<ParticleSystem>();
        return drive;
    }

    static void TankTrigger(string name, Transform parent, Vector3 position, Vector3 size)
    {
        BoxCollider box = Obj(name, parent, position, "TankTrigger").AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
    }

    /// <summary>
    /// A pistol in the hand: person/Armature/Hand/Pistol/Bullet, so that the bullet's parent's parent
    /// (Hand) is the shooter and the shooter's parent's parent is the person. The bullet, tagged
    /// "BulletPolice", is only shown: its trigger reaches 2/3 of the shooting distance ahead.
    /// </summary>
    static GameObject PistolWithBullet(Transform person, float distanceStartShoot, out GameObject pistol)
    {
        pistol = Mesh("HandPistol", Hand(person), new Vector3(0f, 0f, 0.1f));
        GameObject bullet = Obj("PoliceBullet", pistol.transform, Vector3.zero, "BulletPolice");
        BoxCollider box = bullet.AddComponent<BoxCollider>();
        box.isTrigger = true;
        float reach = distanceStartShoot * 2f / 3f;
        box.center = new Vector3(0f, 0f, reach / 2f);
        box.size = new Vector3(0.1f, 0.1f, reach);
        bullet.SetActive(false);
        return bullet;
    }

    /// <summary>Something dropped when the person dies (tag "Bat", "Pistol" or "BulletMag"); WalkinPersonScript hides it at start.</summary>
    static GameObject Pickup(string name, Transform person, string tag)
    {
        GameObject go = Mesh(name, person, new Vector3(0.6f, 0.1f, 0.6f));
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.5f, 0.5f, 0.5f);
        return go;
    }

    /// <summary>
    /// The body every walking person has, on layer "PeopleWalking": Animator, NavMeshAgent,
    /// Rigidbody, a body BoxCollider and a fist SphereCollider, AudioSources in the order the
    /// scripts read them, high and low meshes, blood, and a hand under an armature.
    /// </summary>
    static GameObject Body(string name, Transform parent, Vector3 position, string tag, float speed, int audioCount)
    {
        GameObject go = Obj(name, parent, position, tag, "PeopleWalking");
        Anim(go, "Dead_Lay", "dyi_lay", "KnifeIdle", "idle_knife");
        NavMeshAgent nav = go.AddComponent<NavMeshAgent>();
        nav.speed = speed;
        nav.angularSpeed = 360f;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.mass = 80f;
        body.drag = 10f;
        body.useGravity = false;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.9f, 0f);
        box.size = new Vector3(0.6f, 1.8f, 0.6f);
        Audio(go, audioCount);
        Transform t = go.transform;
        Obj("Blood", t, new Vector3(0f, 1.5f, 0f)).AddComponent<ParticleSystem>();
        Obj("Hand", Obj("Armature", t).transform, new Vector3(0.3f, 1.3f, 0.3f));
        return go;
    }

    static Transform Hand(Transform person)
    {
        return person.Find("Armature").Find("Hand");
    }

    /// <summary>
    /// A pedestrian (WalkinPersonScript) walking the given lane from its first point. AudioSources:
    /// strike/shot, pain, second pain, insult, help, and for the armed a sixth, the pose sound.
    /// </summary>
    static WalkinPersonScript Person(string name, Transform parent, Vector3 position, string tag, GameObject lane, int audioCount, bool isPoliceMan = false)
    {
        GameObject go = Body(name, parent, position, tag, 1.5f, audioCount);
        SphereCollider fist = go.AddComponent<SphereCollider>();
        fist.isTrigger = true;
        fist.center = new Vector3(0f, 1.3f, 0.5f);
        fist.radius = 0.3f;
        if (isPoliceMan)
        {
            // Off until SwitchToPoliceWithPistol; ahead of WalkinPersonScript, so that the strikes
            // that both take reach it first once it is on.
            go.AddComponent<PoliceWalkScript>().enabled = false;
        }
        WalkinPersonScript person = go.AddComponent<WalkinPersonScript>();
        person.lineList = new GameObject[] { lane };
        person.currentPoint = 1;
        person.pointsForEscape = new Transform[0];
        person.highPolyMesh = Obj("HighPoly", go.transform);
        person.highPolyMesh.AddComponent<SkinnedMeshRenderer>();
        person.lowPolyMesh = Mesh("LowPoly", go.transform, Vector3.zero);
        return person;
    }

    /// <summary>A police officer of a car: PoliceWalkScript with its pistol's bullet; AudioSource 0 is the shot.</summary>
    static PoliceWalkScript Officer(string name, Transform car, Vector3 position)
    {
        GameObject go = Body(name, car, position, "Enemy", 4f, 1);
        Obj("HighPoly", go.transform).AddComponent<SkinnedMeshRenderer>();
        PoliceWalkScript officer = go.AddComponent<PoliceWalkScript>();
        GameObject pistol;
        officer.bullet = PistolWithBullet(go.transform, officer.distanceStartShoot, out pistol);
        return officer;
    }
}
