/*
 * Exercises the player on foot through the same start, command and time-stepping calls, reading
 * results from the PlayerScript statics, the HUD objects and the targets' own fields. Three
 * helpers place the player and measure damage, and they are shared by the tests. Several tests set
 * PlayerScript statics such as _IsGotPistol, currentBullets or additionalTime after Play.Start and
 * before the first frame, so that the run begins from those values.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player on foot: walk and run, the clock, fists, weapons, shooting, damage and death.</summary>
public class OnFootTests
{
    /// <summary>
    /// Looks MainPlayer up on every call, so the helpers still find the player after the scene has
    /// been rebuilt.
    /// </summary>
    static Transform Player()
    {
        return Play.Object("MainPlayer").transform;
    }

    /// <summary>Stands the player 8 m south of the target facing north, or 8 m west facing east, for a second.</summary>
    static void StandBefore(Component target, bool fromWest = false)
    {
        // With a target at (0, 0, 10), the player lands at (0, 0, 2) with yaw 0, facing +z toward
        // it. From the west the player lands at (-8, 0, 10) with yaw 90, facing +x.
        Player().position = target.transform.position + (fromWest ? new Vector3(-8f, 0f, 0f) : new Vector3(0f, 0f, -8f));
        Player().rotation = Quaternion.Euler(0f, fromWest ? 90f : 0f, 0f);
        Host.Run(1f);
    }

    /// <summary>Lets frames run until the player's health changes (at most the given time); returns the loss.</summary>
    static int HealthLostWithin(float seconds)
    {
        // The loop stops at the first change in health or once Time.time passes the end. It
        // returns 0 if nothing hit, and a negative number if health rose instead.
        int before = PlayerScript.currentHealth;
        float end = Time.time + seconds;
        while (PlayerScript.currentHealth == before && Time.time < end)
        {
            Host.Step();
        }
        return before - PlayerScript.currentHealth;
    }

    [Fact]
    public void TheStickMovesThePlayerAndAFullStaminaBarForcesARestBeforeRunningAgain()
    {
        Play.Start();
        Host.Run(1f);
        Image stamina = Play.Get<Image>("RunIndicator");

        // Pushing the stick east moves the player more than 5 m in a second at a run, and the
        // stamina bar starts to fill.
        Program.Control("stick 1 0");
        Host.Run(1f);
        Assert.True(Player().position.x > 5f);
        Assert.True(PlayerScript.isRun);
        Assert.True(stamina.fillAmount > 0f);

        // Once the stamina bar is full, the player stands still for a whole second and is no
        // longer running.
        Play.WaitFor(() => stamina.fillAmount >= 1f, 20f);
        Host.Step();
        Vector3 resting = Player().position;
        Host.Run(1f);
        Assert.Equal(resting, Player().position);
        Assert.False(PlayerScript.isRun);

        // Nine more seconds of rest let running resume, covering more than 5 m in the next second.
        Host.Run(9f);
        float x = Player().position.x;
        Host.Run(1f);
        Assert.True(PlayerScript.isRun);
        Assert.True(Player().position.x - x > 5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheClockShowsPlayTimeWithTheCarriedTimeAsMinutesAndSeconds()
    {
        Play.Start();
        // The carried 120.5 s plus 5 s of play gives 125.5 s, which shows as 02:05. Sixty more
        // seconds gives 185.5 s, which shows as 03:05.
        PlayerScript.additionalTime = 120.5f;
        Host.Run(5f);
        Assert.Equal("02:05", Play.Get<Text>("TimeText").text);

        Host.Run(60f);
        Assert.Equal("03:05", Play.Get<Text>("TimeText").text);
    }

    [Fact]
    public void NearAPedestrianStrikesAndKicksTakeTheFightStanceAndFellItAndTheRunButtonLeavesTheStance()
    {
        Play.Start();
        Host.Run(1f);
        WalkinPersonScript talker = Play.Get<WalkinPersonScript>("Talker");
        ETCJoystick stick = Play.Get<ETCJoystick>("JoystickWalk");
        // The player stands 2 m south of the pedestrian, which is within reach of a strike.
        Player().position = talker.transform.position + new Vector3(0f, 0f, -2f);
        Host.Run(0.5f);

        // A jab takes the fight stance, with isReadyFight on and the stick's isTurnAndMove off,
        // and leaves the pedestrian at 65 health, still alive.
        Program.Control("MainPlayer StartJabAnimation");
        Host.Run(1.8f);
        Assert.True(PlayerScript.isReadyFight);
        Assert.False(stick.isTurnAndMove);
        Assert.Equal(65, talker.currentHealth);
        Assert.False(talker.isDead);

        // The run button leaves the stance within one frame and gives the stick back its
        // turn-and-move.
        Program.Control("MainPlayer ClickRunButton");
        Host.Step();
        Assert.False(PlayerScript.isReadyFight);
        Assert.True(stick.isTurnAndMove);

        // The kick brings health to 0 or below, marks the pedestrian dead and puts its animator in
        // the dyi_lay state.
        Program.Control("MainPlayer StartKickAnimation");
        Host.Run(1.8f);
        Assert.True(talker.currentHealth <= 0);
        Assert.True(talker.isDead);
        Assert.True(Play.Get<Animator>("Talker").GetCurrentAnimatorStateInfo(0).IsName("dyi_lay"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WalkingIntoTheBatPistolAndAmmoBoxGivesThemAndTheWeaponButtonCyclesIconsAndAmmo()
    {
        Play.Start();
        Host.Run(1f);

        // Half a push north for six seconds walks the player over the bat, the pistol and the ammo
        // box, so all three pickups go inactive.
        Program.Control("stick 0 0.5");
        Host.Run(6f);
        Program.Control("release");
        Host.Step();
        Assert.True(PlayerScript._IsGotBat);
        Assert.True(PlayerScript._IsGotPistol);
        Assert.False(Play.Object("BatPickup").activeSelf);
        Assert.False(Play.Object("PistolPickup").activeSelf);
        Assert.False(Play.Object("BulletMagPickup").activeSelf);
        Assert.True(Play.Object("IconHand").activeInHierarchy);

        // Each SetWeaponState true steps to the next weapon held: hand, then bat, then pistol,
        // then back to hand. The bullet count is shown only while the pistol is out.
        Program.Control("MainPlayer SetWeaponState true");
        Host.Step();
        Assert.True(Play.Object("IconBat").activeInHierarchy);
        Assert.False(Play.Object("IconHand").activeInHierarchy);
        Assert.True(Play.Object("PlayerBat").activeInHierarchy);
        Assert.False(Play.Get<Text>("BulletText").enabled);

        Program.Control("MainPlayer SetWeaponState true");
        Host.Step();
        Assert.True(Play.Object("IconPistol").activeInHierarchy);
        Assert.False(Play.Object("IconBat").activeInHierarchy);
        Assert.True(Play.Object("PlayerPistol").activeInHierarchy);
        Assert.True(Play.Get<Text>("BulletText").enabled);
        Assert.Equal("48", Play.Get<Text>("BulletText").text);   // 8, the pistol's 20 and the box's 20

        Program.Control("MainPlayer SetWeaponState true");
        Host.Step();
        Assert.True(Play.Object("IconHand").activeInHierarchy);
        Assert.False(Play.Object("IconPistol").activeInHierarchy);
        Assert.False(Play.Object("PlayerPistol").activeInHierarchy);
        Assert.False(Play.Get<Text>("BulletText").enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachPistolShotSpendsOneRoundAndHitsTheAimedPedestrianOrCar()
    {
        Play.Start();
        // With the pistol granted before the first frame, the first weapon switch goes straight to
        // the pistol, carrying 8 rounds.
        PlayerScript._IsGotPistol = true;
        Host.Run(1f);
        Program.Control("MainPlayer SetWeaponState true");
        Text ammo = Play.Get<Text>("BulletText");
        Assert.Equal("8", ammo.text);

        WalkinPersonScript talker = Play.Get<WalkinPersonScript>("Talker");
        // Facing the pedestrian from the south, one shot drops the count from 8 to 7 and kills it.
        StandBefore(talker);
        Program.Control("MainPlayer ShootPistol");
        Host.Run(1.5f);
        Assert.Equal("7", ammo.text);
        Assert.True(talker.isDead);

        CarScript car = Play.Get<CarScript>("ParkedCar");
        // From the west a second shot spends a round and leaves the car at 85.
        StandBefore(car, true);
        Program.Control("MainPlayer ShootPistol");
        Host.Run(1.5f);
        Assert.Equal("6", ammo.text);
        Assert.Equal(85, car.currentCarHealth);

        // With nothing in sight the aim marker stays where the last target put it.
        RectTransform aim = Play.Get<RectTransform>("PistolAim");
        // At (300, 0, 300) nothing is in view, so the marker keeps the position the car gave it.
        Player().position = new Vector3(300f, 0f, 300f);
        Host.Run(0.5f);
        Vector2 mark = aim.anchoredPosition;
        Assert.NotEqual(Vector2.zero, mark);
        Host.Run(1f);
        Assert.Equal(mark, aim.anchoredPosition);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnEmptyPistolClicksAndFiresNothing()
    {
        Play.Start();
        PlayerScript._IsGotPistol = true;
        // With no rounds, a shot plays the player's fourth AudioSource and never activates
        // BulletPlayer, leaving the count at 0 and the pedestrian unharmed at 100.
        PlayerScript.currentBullets = 0;
        Host.Run(1f);
        Program.Control("MainPlayer SetWeaponState true");
        WalkinPersonScript talker = Play.Get<WalkinPersonScript>("Talker");
        StandBefore(talker);

        Program.Control("MainPlayer ShootPistol");
        Host.Step();
        Assert.True(Play.Object("MainPlayer").GetComponents<AudioSource>()[3].isPlaying);   // the empty gun's click
        Assert.False(Play.Object("BulletPlayer").activeSelf);
        Host.Run(1.5f);
        Assert.Equal("0", Play.Get<Text>("BulletText").text);
        Assert.False(talker.isDead);
        Assert.Equal(100, talker.currentHealth);
    }

    [Fact]
    public void TheRiflePickedUpShootsTheAimedPedestrianAndTheMachineGunFiresAtTheCarWhileItsButtonIsHeld()
    {
        Play.Start();
        Host.Run(1f);
        // The rifle and the machine gun lie 2 m west and east of the pistol, 9 m ahead.
        foreach (float x in new[] { -2f, 2f })
        {
            // Each pass stands the player at the given x, 7 m north, and walks north for 0.6 s
            // onto that pickup.
            Player().position = new Vector3(x, 0f, 7f);
            Program.Control("stick 0 1");
            Host.Run(0.6f);
            Program.Control("release");
        }
        Assert.False(Play.Object("RiflePickup").activeSelf);
        Assert.False(Play.Object("MachineGunPickup").activeSelf);

        // Neither the bat nor the pistol was picked up here, so the first switch lands on the
        // rifle with its 20 rounds.
        Program.Control("MainPlayer SetWeaponState true");
        Host.Step();
        Assert.True(Play.Object("IconRifle").activeInHierarchy);
        Text ammo = Play.Get<Text>("BulletText");
        Assert.Equal("20", ammo.text);
        WalkinPersonScript talker = Play.Get<WalkinPersonScript>("Talker");
        StandBefore(talker);
        Program.Control("MainPlayer ShootPistol");
        Host.Run(1.5f);
        Assert.Equal("19", ammo.text);
        Assert.True(talker.isDead);

        Program.Control("MainPlayer SetWeaponState true");
        Host.Step();
        Assert.True(Play.Object("IconMachinGun").activeInHierarchy);
        Assert.Equal("200", ammo.text);
        CarScript car = Play.Get<CarScript>("ParkedCar");
        StandBefore(car, true);
        // Sending the fire command on each of 50 frames stands for holding the button. At least
        // six rounds leave the 200, and the HUD tracks the static count.
        for (int i = 0; i < 50; i++)
        {
            Program.Control("MainPlayer ShootMachineGun");
            Host.Step();
        }
        Host.Run(0.5f);
        Assert.True(PlayerScript.currentBulletsMachineGan < 195);
        Assert.Equal(PlayerScript.currentBulletsMachineGan.ToString(), ammo.text);
        Assert.True(car.currentCarHealth < 100);

        // Once the command stops arriving, the count holds for a full second, so the gun fires
        // only while the button is held.
        int left = PlayerScript.currentBulletsMachineGan;
        Host.Run(1f);
        Assert.Equal(left, PlayerScript.currentBulletsMachineGan);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PoliceBulletsCostTwentyTheHospitalHintShowsAtTwentyAndDeathEndsTheGameAndRebuildsTheCity()
    {
        Play.Start();
        Host.Run(1f);
        // Saving first lets the test show that death deletes the save file.
        Program.Control("GameController SaveGame true");
        string save = Application.persistentDataPath + "/savedGamesgta1.gd";
        Assert.True(File.Exists(save));
        GameObject player = Play.Object("MainPlayer");
        GameObject helpHint = Play.Object("TextImageMessageHelp");

        // The armed man draws and his bullet flies at the player standing before him.
        WalkinPersonScript gunman = Play.Get<WalkinPersonScript>("PistolMan");
        // The player stands 3 m in front of the gunman along its forward direction.
        Player().position = gunman.transform.position + gunman.transform.forward * 3f;
        Host.Run(0.5f);
        gunman.pistol.SetActive(true);
        // Each activated bullet costs 20, taking health 100 to 80, 60, 40 and 20. The bullet
        // switches itself off on the hit, the slider shows health over 100, and the help hint
        // appears only at 20.
        for (int health = 80; health >= 20; health -= 20)
        {
            gunman.bullet.SetActive(true);
            Host.Run(0.3f);
            Assert.Equal(health, PlayerScript.currentHealth);
            Assert.Equal(health / 100f, Play.Get<Slider>("HealthSlider").value, 3);
            Assert.False(gunman.bullet.activeSelf);
            Assert.Equal(health == 20, helpHint.activeSelf);
        }
        Assert.Equal(TalkigsScript.HospitalMessage[0], Play.Get<Text>("MessageHelpText").text);

        // The fifth bullet kills the player and the save file is gone. After 12 s the game-over
        // canvas is up; 6 s later scene 0 is rebuilt with a new MainPlayer at full health.
        gunman.bullet.SetActive(true);
        Host.Run(0.3f);
        Assert.True(PlayerScript._IsDead);
        Assert.False(File.Exists(save));
        Host.Run(12f);
        Assert.True(Play.Object("CanvasGameOver").activeSelf);

        Host.Run(6f);
        Assert.NotSame(player, Play.Object("MainPlayer"));
        Assert.Equal(0, Host.CurrentScene);
        Assert.False(PlayerScript._IsDead);
        Assert.False(Play.Object("CanvasGameOver").activeSelf);
        Assert.Equal(100, PlayerScript.currentHealth);
        Assert.Equal(1f, Play.Get<Slider>("HealthSlider").value);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnEnemyStrikeCostsTheAmountOfItsKind()
    {
        Play.Start();
        Host.Run(1f);
        WalkinPersonScript gangster = Play.Get<WalkinPersonScript>("Gangster1");
        Player().position = gangster.transform.position + gangster.transform.forward * 1.2f;

        int lost = HealthLostWithin(3f);
        // The expected loss follows the static strike kind read after the hit: a head strike costs
        // 8 when _WeaponStrike is 10 and 5 otherwise, and any other strike costs 3.
        int expected = WalkinPersonScript._IsHeadStrike ? (WalkinPersonScript._WeaponStrike == 10 ? 8 : 5) : 3;
        Assert.Equal(expected, lost);
        Assert.Equal(PlayerScript.currentHealth / 100f, Play.Get<Slider>("HealthSlider").value, 3);
    }

    [Fact]
    public void AZombieBiteCostsTen()
    {
        Play.Start(1);
        Host.Run(1f);
        Transform bite = Play.Object("Zombie1").transform.Find("BiteStrike");
        // The player stands at ground level under the BiteStrike child. One bite costs 10, leaving
        // the slider at 0.9.
        Player().position = new Vector3(bite.position.x, 0f, bite.position.z);

        Assert.Equal(10, HealthLostWithin(3f));
        Assert.Equal(0.9f, Play.Get<Slider>("HealthSlider").value, 3);
    }

    [Fact]
    public void BumpingACarThatCannotBeStolenCostsTen()
    {
        Play.Start();
        Host.Run(1f);
        CarScript policeCar = Play.Get<CarScript>("PoliceCar");
        // The player stands 2.5 m ahead of the police car, which cannot be stolen. The bump costs
        // 10 within a second and puts the player's animator in Slip.
        Player().position = policeCar.transform.position + policeCar.transform.forward * 2.5f;

        Assert.Equal(10, HealthLostWithin(1f));
        Assert.Equal(0.9f, Play.Get<Slider>("HealthSlider").value, 3);
        Assert.True(Play.Get<Animator>("MainPlayer").GetCurrentAnimatorStateInfo(0).IsName("Slip"));
    }
}
