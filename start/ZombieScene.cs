// The start's scene 1, the zombie level, as Unity's scene file and inspector hold it: its own
// GameController (isZombieGame), the player and HUD as in the city, zombies with ragdolls and bite
// strikes, the WanderingManager with its points, TestScript with its two counters, and the raycast
// bullet (bulletScript) with its hit effect as prefabs.
using UnityEngine;
using static SceneKit;

public static class ZombieScene
{
    public static void Build()
    {
        // The camera, GameController (isZombieGame), player and HUD as the city has them.
        CityScene.Core core = CityScene.BuildCore(Vector3.zero, true);
        PlayerScript ps = core.playerScript;
        core.gameController.wayPoints = new GameObject[0];

        Transform t = Obj("ZombieLevel", null, Vector3.zero).transform;

        // The player's world fields: no traffic here, so a car root with one parked car, the helicopter, the
        // zones and a police car that stay off unless the wanted level calls them.
        ps.cars = Obj("Cars", t, Vector3.zero);
        ps.helicopter = Obj("Helicopter", t, new Vector3(0f, 30f, 0f));
        ps.helicopter.AddComponent<HelicopterScript>();
        ps.zones = Obj("Zones", t, Vector3.zero);
        PoliceWalkScript[] officers;
        ps.policeCarFirstAdditional = CityWorld.PoliceCar("PoliceCarFirstAdditional", ps.cars.transform, new Vector3(-60f, 0f, 0f), 2, out officers).gameObject;
        ps.policeCarFirstAdditional.SetActive(false);
        ps.policeCarAdditional = new GameObject[0];
        // A stealable car parked near the start (as in the city), to run zombies over.
        Transform parked = Obj("ParkedCarPair", ps.cars.transform, new Vector3(8f, 0f, -8f)).transform;
        CarPlayerScript drive = CityWorld.DriveCar("ParkedCarDrive", parked, Vector3.zero, CityWorld.NavCar("ParkedCar", parked, Vector3.zero));
        drive.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().steeringStick = ps.joystickCarScript;
        drive.carSppedText = ps.carSppedText.GetComponent<UnityEngine.UI.Text>();
        // The player's shot stops at a building (BulletScript) here.
        ps.bullet.AddComponent<BulletScript>();
        Obj("CarRadarPoint", t, new Vector3(0f, 1f, 10f));
        Obj("TargetRadarPoint", t, new Vector3(0f, 1f, 10f));

        CityWorld.Building("ZombieBuilding1", t, new Vector3(-20f, 5f, 25f));
        CityWorld.Building("ZombieBuilding2", t, new Vector3(25f, 5f, -20f));

        GameObject wander = Obj("WanderingManager", t, Vector3.zero, "wanderManager");
        WanderingManager manager = wander.AddComponent<WanderingManager>();
        Vector3[] wanderPoints =
        {
            new Vector3(-28f, 0f, 12f), new Vector3(22f, 0f, 22f), new Vector3(32f, 0f, 4f),
            new Vector3(12f, 0f, -30f), new Vector3(-16f, 0f, -30f), new Vector3(-32f, 0f, -4f)
        };
        for (int i = 0; i < wanderPoints.Length; i++)
        {
            Obj("WanderPoint" + (i + 1), wander.transform, wanderPoints[i]);
        }
        manager.wanderingPoints = Points(wander.transform);

        Obj("ZombieZone", t, Vector3.zero).AddComponent<ZombieZoneScript>();
        Vector3[] zombiePositions =
        {
            new Vector3(0f, 0f, 30f), new Vector3(28f, 0f, 10f), new Vector3(-28f, 0f, -8f), new Vector3(10f, 0f, -30f)
        };
        for (int i = 0; i < zombiePositions.Length; i++)
        {
            Zombie("Zombie" + (i + 1), t, zombiePositions[i], i * 90f);
        }

        GameObject canvas = Ui("ZombieCounterCanvas", null);
        TestScript test = canvas.AddComponent<TestScript>();
        test.textZomnCount = Text("ZombieCountText", canvas.transform, "0");
        test.textZomnKilledCount = Text("ZombieKilledCountText", canvas.transform, "0");

        // The hit effect prefab ("HitEffect") that the bullet leaves where it hits.
        GameObject hitEffect = Obj("HitEffect", null, Vector3.zero);
        hitEffect.AddComponent<ParticleSystem>();
        Host.MakePrefab(hitEffect);
        // The raycast bullet prefab ("ZombieBullet", bulletScript) that each of the player's shots fires.
        ps.zombieBullet = Mesh("ZombieBullet", null, Vector3.zero);
        bulletScript bullet = ps.zombieBullet.AddComponent<bulletScript>();
        bullet.Speed = 100f;
        bullet.time = 3f;
        bullet.hitEffect = hitEffect.transform;
        bullet.layers = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Zombie")) | (1 << LayerMask.NameToLayer("Building"));
        Host.MakePrefab(ps.zombieBullet);
    }

    /// <summary>
    /// A zombie on layer "Zombie", tagged "Zombie" (the bullets' enemy tag): Animator (doAttack enters
    /// "Attack"), CapsuleCollider, NavMeshAgent, a kinematic Rigidbody, ZombieScript, the head with
    /// its AudioSource, the bite strike collider tagged "BiteStrike" in front, and ragdoll parts held
    /// by RigidbodyManager until death. Only the body is on "Zombie", which a car takes for the
    /// zombie itself; the bite strike and the ragdoll parts are on "Ignore Raycast".
    /// </summary>
    static ZombieScript Zombie(string name, Transform parent, Vector3 position, float angle)
    {
        GameObject go = Obj(name, parent, position, "Zombie", "Zombie");
        go.transform.rotation = Quaternion.Euler(0f, angle, 0f);
        Anim(go, "doAttack", "Attack");
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 1f, 0f);
        capsule.radius = 0.4f;
        capsule.height = 1.8f;
        go.AddComponent<NavMeshAgent>().stoppingDistance = 1f;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        body.mass = 70f;

        Transform t = go.transform;
        Obj("ZombieMesh", t).AddComponent<SkinnedMeshRenderer>();
        GameObject head = Obj("Head", t, new Vector3(0f, 1.7f, 0.1f));
        head.AddComponent<AudioSource>();
        SphereCollider biteCollider = Obj("BiteStrike", t, new Vector3(0f, 1.3f, 0.8f), "BiteStrike", "Ignore Raycast").AddComponent<SphereCollider>();
        biteCollider.isTrigger = true;
        biteCollider.radius = 0.3f;

        string[] partNames = { "Hips", "Spine", "LeftArm", "RightArm", "LeftLeg", "RightLeg" };
        Vector3[] partPositions =
        {
            new Vector3(0f, 1f, 0f), new Vector3(0f, 1.35f, 0f), new Vector3(-0.35f, 1.4f, 0f),
            new Vector3(0.35f, 1.4f, 0f), new Vector3(-0.15f, 0.5f, 0f), new Vector3(0.15f, 0.5f, 0f)
        };
        RigidbodyManager ragdoll = go.AddComponent<RigidbodyManager>();
        ragdoll.Items = new Rigidbody[partNames.Length];
        for (int i = 0; i < partNames.Length; i++)
        {
            GameObject part = Obj(name + partNames[i], t, partPositions[i], "Untagged", "Ignore Raycast");
            Rigidbody partBody = part.AddComponent<Rigidbody>();
            partBody.mass = 10f;
            partBody.drag = 2f;
            partBody.useGravity = false;
            CapsuleCollider partCollider = part.AddComponent<CapsuleCollider>();
            partCollider.radius = 0.15f;
            partCollider.height = 0.5f;
            ragdoll.Items[i] = partBody;
        }

        ZombieScript zombie = go.AddComponent<ZombieScript>();
        zombie.zombieHead = head.transform;
        zombie.viewDistance = 15f;
        zombie.fieldOfView = 60f;
        zombie.audioClips = new AudioClip[]
        {
            new AudioClip(name + "Idle", 2f), new AudioClip(name + "Chase", 2f),
            new AudioClip(name + "Wander", 2f), new AudioClip(name + "Eat", 3f)
        };
        zombie.checkLayers = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Building")) | (1 << LayerMask.NameToLayer("Player"));
        return zombie;
    }
}
