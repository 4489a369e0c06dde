/*
 * Runs the start scene, or the zombie level as scene 1, through Play.Start, Host.Run and Host.Step
 * and typed Program.Control commands, then checks police officers, the policeman, a zombie, the
 * dollar pack mission and the radar markers. Each test begins with Play.Start, so static fields
 * such as PlayerScript.currentHealth and _CurrentStar are back at their start values; the
 * assembly-wide CollectionBehavior in Play.cs keeps tests from running side by side on that shared
 * state. Seconds given to Host.Run are game time. Each test ends by requiring Host.Errors to be
 * empty, so an error logged anywhere in the run fails it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PoliceZombieRadarTests
{
    [Fact]
    public void AtThreeStarsOfficersLeaveThePoliceCarRunAtThePlayerAndTheirBulletsHurt()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        PoliceWalkScript officer = Play.Get<PoliceWalkScript>("PoliceCarFirstAdditionalOfficer1");

        // The wanted level a crime would give: PlayerScript launches the first police car.
        PlayerScript._CurrentStar = 3;
        // 7.5 s is the time allowed for PlayerScript to launch the car and for the officer to step
        // out; the distance taken here is the baseline for the next run.
        Host.Run(7.5f);
        Assert.True(Play.Object("PoliceCarFirstAdditional").activeSelf);
        Assert.True(officer.gameObject.activeSelf);
        float leftCarAt = Vector3.Distance(officer.transform.position, player.transform.position);
        // Health must still be full at this point, so any damage seen later comes only from the
        // five seconds that follow.
        Assert.Equal(100, PlayerScript.currentHealth);

        Host.Run(5f);
        float now = Vector3.Distance(officer.transform.position, player.transform.position);
        // The officer must have closed more than 10 m and stand within two thirds of
        // distanceStartShoot, with 0.1 of slack; with a distanceStartShoot of 30 the bound would
        // be 20.1 m.
        Assert.True(now < leftCarAt - 10f && now <= officer.distanceStartShoot * 2f / 3f + 0.1f);
        Assert.True(PoliceWalkScript._IsStartShootingTrigger);
        // Each police bullet takes 20.
        Assert.True(PlayerScript.currentHealth < 100 && PlayerScript.currentHealth % 20 == 0);
        // The slider shows health as a fraction of 100: 80 health gives 0.8.
        Assert.Equal(PlayerScript.currentHealth / 100f, Play.Get<Slider>("HealthSlider").value);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnOfficerDiesUnderThePlayersStrikesAndComesBackWhenTheCarTakesItsOfficersBack()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        CarScript car = Play.Get<CarScript>("PoliceCarFirstAdditional");
        PoliceWalkScript officer = Play.Get<PoliceWalkScript>("PoliceCarFirstAdditionalOfficer1");
        // The car is switched on by hand and its launch coroutine started directly, with no wanted
        // level involved.
        car.gameObject.SetActive(true);
        car.StartCoroutine(car.LaunchPoliceManFromCar());
        Host.Run(2f);
        Assert.True(officer.gameObject.activeSelf);

        // The officer stands in front of the player, who strikes three times (35 each).
        officer.transform.position = player.transform.position + player.transform.forward * 1.2f;
        // Three strikes of 35 take the officer from 100 to 65, 30 and then -5; each gets 1.6 s so
        // the next jab starts after the previous one.
        for (int i = 0; i < 3; i++)
        {
            Program.Control("MainPlayer StartJabAnimation");
            Host.Run(1.6f);
        }
        Assert.True(officer.isDead);
        Assert.False(officer.GetComponent<BoxCollider>().enabled);

        // Taking the officers back clears the dead flag and hides the officer within a single
        // frame.
        car.LaunchBackPoliceManInCar();
        Host.Step();
        Assert.False(officer.isDead);
        Assert.False(officer.gameObject.activeSelf);

        // Launching again must bring the same officer out whole: health back at 100 and its
        // collider on.
        car.StartCoroutine(car.LaunchPoliceManFromCar());
        Host.Run(2f);
        Assert.True(officer.gameObject.activeSelf);
        Assert.Equal(100, officer.currentHealth);
        Assert.True(officer.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThePolicemanStruckOnceTurnsPoliceAndTakesTheStrikesThatFollowUntilHeIsDead()
    {
        Play.Start();
        Host.Run(1f);
        PoliceWalkScript police = Play.Get<PoliceWalkScript>("Policeman");
        Play.Object("MainPlayer").transform.position = new Vector3(-18f, 0f, -9.2f);     // facing him
        Host.Run(0.2f);

        // The first strike turns the Policeman's script on but costs nothing; health is still 100
        // afterwards.
        Program.Control("MainPlayer StartJabAnimation");
        Host.Run(1.5f);
        Assert.True(police.enabled);
        Assert.Equal(100, police.currentHealth);

        // The strikes that follow are expected to leave 65, then 30; a fourth takes 30 - 35 below
        // zero and kills him.
        for (int health = 65; health > 0; health -= 35)
        {
            Program.Control("MainPlayer StartJabAnimation");
            Host.Run(1.5f);
            Assert.Equal(health, police.currentHealth);
        }
        Program.Control("MainPlayer StartJabAnimation");
        Host.Run(1.5f);
        Assert.True(police.isDead);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AZombieWandersChasesAndAttacksThePlayerThenDiesUnderPistolShotsAsARagdoll()
    {
        // Scene 1 is the zombie level; the pistol flag is set before any frame runs.
        Play.Start(1);
        PlayerScript._IsGotPistol = true;
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        ZombieScript zombie = Play.Get<ZombieScript>("Zombie1");
        NavMeshAgent agent = zombie.GetComponent<NavMeshAgent>();
        Animator animator = zombie.GetComponent<Animator>();
        // The level starts with four zombies counted and none killed.
        Assert.Equal("4", Play.Get<Text>("ZombieCountText").text);
        Assert.Equal("0", Play.Get<Text>("ZombieKilledCountText").text);

        // Wandering: heading for one of the WanderingManager's points.
        List<Vector3> points = new List<Vector3>();
        foreach (Transform point in Play.Get<WanderingManager>("WanderingManager").wanderingPoints)
        {
            points.Add(point.position);
        }
        // The agent's destination must be one of the wandering points, and half a second later the
        // zombie must be more than 0.5 m nearer to it.
        Vector3 goal = agent.destination;
        Assert.Contains(goal, points);
        float before = Vector3.Distance(zombie.transform.position, goal);
        Host.Run(0.5f);
        Assert.True(Vector3.Distance(zombie.transform.position, goal) < before - 0.5f);

        // The player stands in its sight, 6 m ahead, walking away from it.
        player.transform.position = zombie.transform.position + zombie.transform.forward * 6f;
        player.transform.rotation = Quaternion.LookRotation(zombie.transform.forward);
        // Both flags latch on any of the 150 frames, so it does not matter in which order the
        // chase and the attack happen.
        bool chased = false, attacked = false;
        for (int i = 0; i < 150; i++)
        {
            Host.Step();
            chased |= Vector3.Distance(agent.destination, player.transform.position) < 0.5f;
            attacked |= animator.GetCurrentAnimatorStateInfo(0).IsName("Attack");
        }
        Assert.True(chased);
        Assert.True(attacked);
        Assert.True(PlayerScript.currentHealth < 100);
        Assert.Equal(PlayerScript.currentHealth / 100f, Play.Get<Slider>("HealthSlider").value);

        // Four pistol shots, each with a raycast bullet (30.25 each).
        Program.Control("MainPlayer SetWeaponState true");
        // The aim is flattened and taken again before each shot because the zombie moves; four
        // hits give 4 × 30.25 = 121, past 100 hp, where three (90.75) would not kill it.
        for (int i = 0; i < 4; i++)
        {
            Vector3 aim = zombie.transform.position - player.transform.position;
            aim.y = 0f;
            player.transform.rotation = Quaternion.LookRotation(aim);
            Program.Control("MainPlayer ShootPistol");
            Host.Run(1f);
        }
        // Death is checked on three fronts: the script is off, the tag is Untagged, and every
        // ragdoll body is loose: not kinematic, colliding and unconstrained.
        Assert.False(zombie.enabled);
        Assert.Equal("Untagged", zombie.tag);
        foreach (Rigidbody part in zombie.GetComponent<RigidbodyManager>().Items)
        {
            Assert.False(part.isKinematic);
            Assert.True(part.detectCollisions);
            Assert.Equal(RigidbodyConstraints.None, part.constraints);
        }
        // The counters move from 4 alive and 0 killed to 3 and 1.
        Assert.Equal("3", Play.Get<Text>("ZombieCountText").text);
        Assert.Equal("1", Play.Get<Text>("ZombieKilledCountText").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheDollarPackPaysOnlyAfterItsGangstersAreDead()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        GameObject pack = Play.Object("DollarPack");
        // The pack's place is taken at ground height, y = 0.
        Vector3 packPlace = new Vector3(pack.transform.position.x, 0f, pack.transform.position.z);

        // Standing on the pack while its gangsters live must pay nothing and leave the pack
        // active.
        player.transform.position = packPlace;
        Host.Run(1f);
        Assert.Equal("$ 0", Play.Get<Text>("MoneyText").text);
        Assert.True(pack.activeSelf);

        // The player kicks each gangster down, pressing the kick button until it falls.
        foreach (string name in new[] { "Gangster1", "Gangster2" })
        {
            WalkinPersonScript gangster = Play.Get<WalkinPersonScript>(name);
            // The player stands 2 m west of each gangster and kicks every 0.1 s, at most 100 times
            // (10 s of game time).
            player.transform.position = gangster.transform.position + new Vector3(-2f, 0f, 0f);
            for (int i = 0; i < 100 && !gangster.isDead; i++)
            {
                Program.Control("MainPlayer StartKickAnimation");
                Host.Run(0.1f);
            }
            Assert.True(gangster.isDead);
        }

        // Back on the pack, the payout is $100, the pack is hidden, the waypoint moves to 1 and
        // the mission text switches to Mission3String in the current language.
        player.transform.position = packPlace;
        Host.Run(1f);
        Assert.Equal("$ 100", Play.Get<Text>("MoneyText").text);
        Assert.False(pack.activeSelf);
        Assert.Equal(1, GameControllerScript._currentWayPoint);
        Assert.Equal(TalkigsScript.Mission3String[GameControllerScript._currentLang], Play.Get<Text>("MissionText").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RadarMarkersFollowTheirPointsAndTheCarMarkersHideWhileDriving()
    {
        Play.Start();
        Host.Run(2f);
        // The tank's point is its child RadarPoint; its marker is looked up by position through
        // MarkerAt.
        GameObject tankPoint = Play.Object("Tank").transform.Find("RadarPoint").gameObject;
        Assert.True(tankPoint.activeSelf);
        Assert.True(MarkerAt(Play.Object("CarRadarPoint").transform.position).activeSelf);
        Assert.True(MarkerAt(Play.Object("MissionTarget0").transform.Find("TargetRadarPoint").position).activeSelf);
        Assert.True(MarkerAt(Play.Object("ParkedCar").transform.Find("RadarPoint").position).activeSelf);
        Assert.True(MarkerAt(tankPoint.transform.position).activeSelf);

        // The tank is moved: its marker stands at its point again on the next frame.
        Play.Object("Tank").transform.position += new Vector3(3f, 0f, 0f);
        // A single frame must be enough for the marker to follow its moved point.
        Host.Step();
        GameObject tankMarker = MarkerAt(tankPoint.transform.position);
        Assert.True(tankMarker.activeSelf);

        // The player bumps into the parked car and gets in: the car markers are hidden (_IsShown),
        // though the tank's point is still on; the mission target's marker stays.
        Play.Steal(Play.Get<CarScript>("ParkedCar"));
        Assert.False(Play.Get<RadarCarScript>("MainPlayer")._IsShown);
        Assert.True(tankPoint.activeInHierarchy);
        Assert.False(tankMarker.activeSelf);
        Assert.True(MarkerAt(Play.Object("MissionTarget0").transform.Find("TargetRadarPoint").position).activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>The radar marker standing at that place.</summary>
    private static GameObject MarkerAt(Vector3 position)
    {
        // Every marker has the same name, so one is picked by standing within 0.01 m of the place;
        // the first match wins, and finding none fails the test with the position in the message.
        foreach (GameObject go in Host.AllObjects)
        {
            if (go.name == "RadarMarker" && Vector3.Distance(go.transform.position, position) < 0.01f)
            {
                return go;
            }
        }
        throw new Xunit.Sdk.XunitException("no radar marker at " + position);
    }
}
