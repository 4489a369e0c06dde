/*
 * Controls the player character in a Unity scene: joystick walking and running with a stamina
 * limit, hand, kick and bat strikes, firearm shooting with automatic aim, damage and death,
 * getting into and out of cars and tanks, wanted-star escalation, and Appodeal ad display. Most
 * game state sits in public static fields such as health, ammo, weapon state, star level and busy
 * flags like isJabbing and _IsSeatingInCar, which other scripts read and which outlive scene
 * reloads. Action coroutines set a busy flag when they start and clear it when they end, so the
 * input handlers refuse to start a second action on top of the first. Update runs a quarter-second
 * tick that refreshes the clock and stamina, raises the police and helicopter response from
 * _CurrentStar, and starts aim searches. To enter or leave a vehicle, the code swaps a parked car
 * object for a drivable copy and flips the on-screen controls with SwitchCanvasControlCar.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;
using System.IO;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Implements the four Appodeal listener interfaces so that Start can register this component for
/// interstitial, skippable, rewarded and non-skippable video callbacks; those callbacks, at the end
/// of the class, switch the game controller between menu and game while an ad is on screen.
/// </summary>
public class PlayerScript : MonoBehaviour, IInterstitialAdListener, INonSkippableVideoAdListener, IRewardedVideoAdListener, ISkippableVideoAdListener
{

    /// <summary>
    /// Every animation change goes through SetTrigger with names such as "Idle", "IdleRifle",
    /// "Run", "Jab1" or "Kick3", so the Animator controller must define each trigger name used
    /// below.
    /// </summary>
    public Animator animControll;
        
    /// <summary>
    /// Shared busy flags. Strikes, shots and seating all use isJabbing as a general "busy" lock,
    /// hit reactions use isByDamage, and isNotMovingButtonPressed mirrors the last
    /// UpButtonNotMoving call. Start resets isJabbing and isByDamage, but static fields otherwise
    /// keep their values across SceneManager.LoadScene.
    /// </summary>
    public static bool isRun = false,isJabbing = false, isByDamage = false, isNotMovingButtonPressed = false;
    /// <summary>
    /// Health runs on a 0–100 scale, and the health slider shows currentHealth / 100. Each firearm
    /// has its own ammo counter. Start does not reset these counters, so after TakeDead reloads
    /// scene 0 they keep whatever values they last held.
    /// </summary>
    public static int currentHealth = 100, currentBullets = 8, currentBulletsRifle = 20, currentBulletsMachineGan = 200, currentMoney = 0;
    /// <summary>
    /// Added to Time.time when RunIndicator builds the on-screen clock, so the clock can start from
    /// an offset instead of zero.
    /// </summary>
    public static float additionalTime = 0.0f;
    /// <summary>
    /// Encodes the held weapon as 0 hand, 1 bat, 2 pistol, 3 rifle and 4 machine gun (see
    /// SetWeaponState). Values below 3 use the plain "Idle"/"Run"/"Walk" triggers, and 3 and above
    /// use the rifle variants.
    /// </summary>
    public static int _WeaponState = 0;
    public static bool _IsGotBat = false;
    public static bool _IsGotPistol = false;
    public static bool _IsGotRifle = false;
    public static bool _IsGotMachinGan = false;
    /// <summary>
    /// Wanted level checked by Update. At 2 or more the police start to catch the player, 2 decays
    /// to 1 after 60 seconds, 3 or more launches the first extra police car and makes walkers run,
    /// 5 launches the remaining cars, and above 4 brings the helicopter.
    /// </summary>
    public static int _CurrentStar = 0;
    public static bool _IsPoliceSuround = false;
    public static bool _IsDead = false;
    /// <summary>
    /// True during a strike or a shot. Update will not start a new aim search while it is set, and
    /// both fire handlers refuse to fire.
    /// </summary>
    public static bool _IsJabStrikeShootNow = false;
    public static bool _IsBriefCaseInHand = false;
    /// <summary>
    /// Damage multiplier read by strike targets: StartJab sets it to 1 and StartKickStrike to 2.
    /// StartBatStrike leaves it at whatever the last jab or kick set.
    /// </summary>
    public static int _HandStrikePowerMulty = 1;
    /// <summary>
    /// Time.time at which the level last became 2. Update drops the level to 1 once more than 60
    /// seconds have passed since this moment.
    /// </summary>
    public static float _Star2LastTimeSet = 0.0f;
    /// <summary>
    /// While true, each joystick move starts StartTightToRun, which holds speed at a third for half
    /// a second and then clears this flag.
    /// </summary>
    public static bool _IsTightToRun = false;
    public static bool _IsCarControll = false;
    public static bool _IsSeatingInCar = false;
    /// <summary>
    /// Fight stance flag. CheckNearByWalkingPersons and SetReadyFight set it, and ClickRunButton
    /// and TakeDead clear it. While it is set, movement walks slowly toward the current opponent
    /// instead of running.
    /// </summary>
    public static bool isReadyFight = false;

    public GameObject cars;
    /// <summary>
    /// canRun and canWalk gate movement during stamina rest. isResting is true from exhaustion
    /// until RestFromRun hands control back.
    /// </summary>
    private bool canRun = true, canWalk = true, isWalk = false, isResting = false;
    
    /// <summary>
    /// Fatigue value from 0 to 1. It grows while running and shrinks otherwise, and reaching 1
    /// forces a rest. The multiplier scales only the growth rate.
    /// </summary>
    public float currentRunEnergy;
    public float currentRunEnergyCoefMulty = 1f;
    public Image sliderRun;
    
    /// <summary>
    /// On-foot movement stick, car stick and shooting stick. SwitchCanvasControlCar,
    /// RefreshControlCanvas and SetWeaponState enable and disable them as the player changes weapon
    /// or vehicle.
    /// </summary>
    public ETCJoystick joystickScript;
    public ETCJoystick joystickCarScript;
    public ETCJoystick joystickShootScript;

    /// <summary>
    /// Touch areas for strikes and for shooting. The on-foot code turns on the strike pad for hand
    /// and bat and the shoot pad for firearms. The tank pad's X axis is later pointed at the tank's
    /// turret.
    /// </summary>
    public GameObject touchPadStrikeScript;
    public GameObject touchPadShootScript;
    public ETCTouchPad touchPadBarrelTankScript;

    private SphereCollider jabSphereCollider;
    private ParticleSystem bloodParticleSystem;
    
    public Slider healthSlider;
    public GameObject canvasControl;

    /// <summary>
    /// tmSpeedStart is the joystick speed read in Start. tmSpeedCurrent is the speed cap in force
    /// now: 0 during rest, a third of the start speed just after rest, and the full start speed
    /// otherwise.
    /// </summary>
    private float tmSpeedStart = 6f, tmSpeedCurrent = 6f, distPersonForFight;
    /// <summary>
    /// exists holds the result of the last CheckNearByWalkingPersons scan. isRunPunching stops
    /// PunchAwayPeople from starting again while one is already running.
    /// </summary>
    private bool exists, isPoliceSuroundVoicePlaing = false, isRunPunching = false;

    private string secT = string.Empty, minT = string.Empty;
    /// <summary>
    /// When health falls to 20 or below, the hospital hint is shown, but only if no hint is
    /// currently on screen. sec holds the whole seconds last shown on the clock.
    /// </summary>
    private int levelHealthForMessageHelp = 20, sec = 0;
    /// <summary>
    /// _CarGangedForDrive is the drivable car and _CarGangedNav is the parked copy standing in the
    /// world. Other code assigns both. Entering the car hides the parked copy and shows the
    /// drivable one, and leaving reverses the swap.
    /// </summary>
    [HideInInspector]
    public GameObject _CarGangedForDrive, _CarGangedNav;
    public GameObject _CarFuelSlider;

    public Text currentMoneyText, currentTimeText;
    
    public GameObject iconHand, iconPistol, iconBat, iconRifle, iconMachinGun, iconCar, iconStrike, iconKick, iconShoot;
    public GameObject bat,  pistol, rifle, machineGun, pistolMuzzle, rifleMuzzle, machineGunMuzzle, bullet, bulletPosition, pistolAim, briefcase;
    /// <summary>
    /// The zombie level's raycast bullet (bulletScript), fired from bulletPosition with each shot there.
    /// </summary>
    public GameObject zombieBullet;
    public Text bulletText;

    /// <summary>
    /// Extra police cars activated one at a time, seven seconds apart, once the wanted level
    /// reaches 5.
    /// </summary>
    public GameObject[] policeCarAdditional;
    public GameObject policeCarFirstAdditional;
    public GameObject zones;
    /// <summary>
    /// Set once each group of police cars has been launched. Nothing here clears them, so each
    /// launch happens at most once per instance.
    /// </summary>
    private bool policeCarAdditionalLaunched, policeCarFirstAdditionalLaunched;
    public GameObject radarCarCamera;

    /// <summary>
    /// Assigned in Start by index from GetComponents&lt;AudioSource&gt;(), so the order of
    /// AudioSource components on this GameObject decides which sound each field plays.
    /// </summary>
    private AudioSource shootAudio, shootRifleAudio, alarmAudio, alarm1Audio, shootEmptyAudio, doorOpen, doorClose, carOut, pistolReload , moneyTake, strikeAudio, policeSuroundAudio, jabAudio, batStrikeAudio, kickAudio, stopCarAudio;

    public GameObject stars, helicopter;
    public Transform cameraPoint;
    public GameObject carSppedText;
    public Text missionInfo;
    public GameObject canvasGameOver;
    public GameObject textImageMessageHelp;
    /// <summary>
    /// isTextImageMessageHelpShowen is true while a hint is displayed, which blocks the health
    /// hints from stacking. isShonenHelpMenuExit makes sure the exit-menu hint appears at most
    /// once.
    /// </summary>
    private bool isTextImageMessageHelpShowen;
    private bool isShonenHelpMenuExit;

    /// <summary>
    /// Stops Update from spawning the helicopter again each tick. Only TakeDead clears it.
    /// </summary>
    private bool isHelicopterInAir = false;

    public Camera mainCamera;
    public RectTransform gameCanvas;
    /// <summary>
    /// Nearest opponent chosen by CheckNearByWalkingPersons, or by the last walker trigger entered.
    /// Strikes use it to snap into range and face the target.
    /// </summary>
    private WalkinPersonScript _personForFight = null;

    public GameControllerScript gameControllerScript;
    public TankShoot TankBullet;

    /// <summary>
    /// Canvas anchored position of the aim reticle. It keeps its last value when FindAimForShoot
    /// finds no target.
    /// </summary>
    private static Vector2 AimCoordinateFixed = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// AimCoordinateList is cleared and then read by FindAimForShoot. AimCoordinate is the nearest
    /// entry, or a default value when the list is empty. _IsFindingAimForShoot is true during the
    /// 0.05-second search window, and OnTriggerEnter ignores walkers while it is set.
    /// </summary>
    public static AimDistance AimCoordinate = new AimDistance();
    public static List<AimDistance> AimCoordinateList = new List<AimDistance>();
    public static bool _IsFindingAimForShoot = false;

    /// <summary>
    /// Last crime time and place. While the level is below 3, Update lets walkers stop running once
    /// timeLastCrimeMinStopRun × _CurrentStar seconds have passed since lastTimeCrime.
    /// </summary>
    public static Vector3 lastPositionCrime = new Vector3(0.0f, 0.0f, 0.0f);
    public static float lastTimeCrime = 0.0f;
    private static float timeLastCrimeMinStopRun = 7.0f;
    /// <summary>
    /// Tells the struck target whether the current strike counts as a head hit. The jab and kick
    /// variants that use the suffix 1 set it to false.
    /// </summary>
    public static bool _IsHeadStrike = true;

    public Transform playerFakeTransform;
    /// <summary>
    /// Transform that traffic is told to stop for: the player on foot, or the driven car while
    /// seating in or driving.
    /// </summary>
    public static Transform pointForStopCars = null;
    
    /// <summary>
    /// Parent in the scene at Start. The player is reattached to it after being parented to a car
    /// so that it rides along.
    /// </summary>
    private Transform parentMainPlayer;
    private Transform[] listWayP;
    

    /// <summary>
    /// Clock second at which an ad was last shown. RunIndicator waits more than 120 seconds after
    /// it before showing the next ad.
    /// </summary>
    public static int lastAppodealShow = 0;

    /// <summary>
    /// Time.time at the last quarter-second tick run by Update.
    /// </summary>
    private float time;

    /// <summary>
    /// Puts the player in its default on-foot state: resets the per-scene flags, hides weapons,
    /// muzzles, briefcase and helicopter, chooses the idle animation for the carried-over weapon
    /// state, caches the collider, particle and audio components, builds the radar lists, switches
    /// to on-foot controls and initialises Appodeal.
    /// </summary>
    private void Start()
    {

        _IsSeatingInCar = false;

        pointForStopCars = this.gameObject.transform;
        AimCoordinateFixed *= 1000.0f;

        // Points the joystick axes back at the player and clears isNotMovingButtonPressed, in case
        // a static flag was left set before a scene reload.
        UpButtonNotMoving(false);

        isJabbing = false;
        isByDamage = false;
        isRunPunching = false;
        pistolAim.GetComponent<RectTransform>().anchoredPosition = AimCoordinateFixed;
        // Takes the joystick's configured speed as the baseline that every later slowdown and
        // restore uses.
        tmSpeedStart = joystickScript.tmSpeed;
        tmSpeedCurrent = tmSpeedStart;

        isTextImageMessageHelpShowen = false;
        textImageMessageHelp.SetActive(false);


        _IsBriefCaseInHand = false;
        bullet.SetActive(false);
        pistolAim.SetActive(false);
        briefcase.SetActive(false);
        

        // _WeaponState survives scene reloads, so the ammo text is filled in for whichever firearm
        // is still selected.
        if (_WeaponState == 2)
        {
            bulletText.text = currentBullets.ToString();
        }
        else if (_WeaponState == 3)
        {
            bulletText.text = currentBulletsRifle.ToString();
        }
        else if (_WeaponState == 4)
        {
            bulletText.text = currentBulletsMachineGan.ToString();
        }


        pistolMuzzle.SetActive(false);
        // A null machine-gun muzzle is taken to mean the scene has none of the rifle or
        // machine-gun objects, so all four are skipped together.
        if(machineGunMuzzle != null)
        {
            machineGunMuzzle.SetActive(false);
            machineGun.SetActive(false);
            rifleMuzzle.SetActive(false);
            rifle.SetActive(false);
        }
        bulletText.enabled = false;

        helicopter.SetActive(false);

        if(_WeaponState < 3)
        {
            animControll.SetTrigger("Idle");
        }
        else
        {
            animControll.SetTrigger("IdleRifle");
        }

        // The jab sphere is the hit volume for every strike. It stays disabled except during each
        // strike's short active window.
        jabSphereCollider = GetComponent<SphereCollider>();
        jabSphereCollider.enabled = false;
        // The first ParticleSystem found on this object or its children is used as the blood
        // effect, so hierarchy order decides which one plays.
        bloodParticleSystem = GetComponentsInChildren<ParticleSystem>()[0];
        bloodParticleSystem.Stop();

        // Builds both radars from the objects present in the scene when it starts.
        SetRadarPoint();
        SetRadarCarPoint();

        // Starts with the on-foot controls. This call uses _CarFuelSlider without a null check, so
        // the slider must be assigned.
        SwitchCanvasControlCar(false);



        iconPistol.SetActive(false);
        iconRifle.SetActive(false);
        iconMachinGun.SetActive(false);
        iconBat.SetActive(false);
        iconHand.SetActive(true);
        pistol.SetActive(false);
        bat.SetActive(false);
        iconShoot.SetActive(false);
        iconCar.SetActive(true);
        iconStrike.SetActive(true);
        // Only when a kick icon exists does Start read audio sources 11–13. Otherwise the bat, jab
        // and kick sounds stay null, and the strike coroutines check for null before playing them.
        if(iconKick != null)
        {
            iconKick.SetActive(true);
            batStrikeAudio = GetComponents<AudioSource>()[11];
            jabAudio = GetComponents<AudioSource>()[12];
            kickAudio = GetComponents<AudioSource>()[13];
        }

        // Indexes 14 and 15 are read in every case, so this GameObject needs at least sixteen
        // AudioSource components in the expected order.
        shootAudio = GetComponents<AudioSource>()[0];
        alarmAudio = GetComponents<AudioSource>()[1];
        alarm1Audio = GetComponents<AudioSource>()[2];
        shootEmptyAudio = GetComponents<AudioSource>()[3];
        doorOpen = GetComponents<AudioSource>()[4];
        doorClose = GetComponents<AudioSource>()[5];
        carOut = GetComponents<AudioSource>()[6];
        pistolReload = GetComponents<AudioSource>()[7];
        moneyTake = GetComponents<AudioSource>()[8];
        strikeAudio = GetComponents<AudioSource>()[9];
        policeSuroundAudio = GetComponents<AudioSource>()[10];
        shootRifleAudio = GetComponents<AudioSource>()[14];
        stopCarAudio = GetComponents<AudioSource>()[15];

        // Adding 0 with no sound only redraws the money label from the carried-over static value.
        UpdateTextMoney(0,false);

        // Clears the police shooting trigger left over from the last scene and draws the star row
        // for the carried-over wanted level.
        PoliceWalkScript._IsStartShootingTrigger = false;
        SetStars();
        //-----------------------------------APPODEAL------------------------------------------------------

        string appKey = "YOUR_APPODEAL_APP_KEY";
        // Set Location Access ability
        Appodeal.disableLocationPermissionCheck();
        // Initialize Appodeal SDK
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.NON_SKIPPABLE_VIDEO);

        // Set Interstitial Ad Listener
        Appodeal.setInterstitialCallbacks(this);
        // Set Video Ad Listener
        Appodeal.setSkippableVideoCallbacks(this);
        // Set RewardedVideo Ad Listener
        Appodeal.setRewardedVideoCallbacks(this);
        // Set NonSkippableVideo Ad Listener
        Appodeal.setNonSkippableVideoCallbacks(this);



        // Saved here because entering a car reparents the player to the car, and getting out
        // restores this parent.
        parentMainPlayer = this.transform.parent;





    }



    /// <summary>
    /// Does nothing on most frames. The real work runs at most once every 0.25 seconds: for
    /// example, with time = 10.0 the block runs again on the first frame where Time.time passes
    /// 10.25.
    /// </summary>
    private void Update()
    {
        if (time + 0.25f < Time.time)
        {
            // Keeps the shooting stick's speed equal to the movement stick's speed, so slowdowns
            // such as rest or tight-to-run also apply while aiming.
            joystickShootScript.tmSpeed = joystickScript.tmSpeed;

            RunIndicator();

            time = Time.time;


            //set meend to run from police
            if (WalkinPersonScript.needRun && _CurrentStar < 3 && (lastTimeCrime + timeLastCrimeMinStopRun * _CurrentStar) < Time.time)
            {
                WalkinPersonScript.needRun = false;
            }

            //if police start catch after star 2
            if (_CurrentStar >= 2 && !PoliceWalkScript._IsStartCatch)
            {
                PoliceWalkScript._IsStartCatch = true;
                SetStars();
            }

            //if star = 2 and more than 60 seconds from star 3, star 1
            if (_CurrentStar == 2 && Time.time - _Star2LastTimeSet > 60)
            {
                _CurrentStar = 1;
                SetStars();
            }

            //if after star 2, police car start catch
            if (_CurrentStar >= 3)
            {
                if (!policeCarFirstAdditionalLaunched)
                {
                    StartCoroutine(LaunchPoliceCarsFirstAdditional());
                    policeCarFirstAdditionalLaunched = true;
                    SetStars();
                }

                WalkinPersonScript.needRun = true;


            }



            if (_CurrentStar >= 5 && !policeCarAdditionalLaunched)
            {
                StartCoroutine(LaunchPoliceCarsAdditional());
                policeCarAdditionalLaunched = true;
                SetStars();
            }

            
            // PoliceSuroundVoice sets isPoliceSuroundVoicePlaing for 20 seconds, so the warning
            // cannot restart while it is still playing.
            if (_IsPoliceSuround && !_IsDead && !isPoliceSuroundVoicePlaing)
            {
                StartCoroutine(PoliceSuroundVoice());
            }


            // Spawns the helicopter once the level goes above 4 and shows the helicopter hint.
            // TakeDead clears isHelicopterInAir, so a new life can spawn it again.
            if(_CurrentStar > 4 && !isHelicopterInAir && !_IsDead)
            {
                helicopter.SetActive(true);
                isHelicopterInAir = true;
                StartCoroutine(ShowTextImageMessageHelp(TalkigsScript.HelicopterMessage[GameControllerScript._currentLang]));
            }

            // While a firearm is selected, aiming is refreshed every tick, unless a search is
            // already running or a strike or shot is in progress.
            if(_WeaponState > 1 && !_IsFindingAimForShoot && !_IsJabStrikeShootNow)
            {
                StartCoroutine(FindAimForShoot());
            }
        }

    }

    /// <summary>
    /// When the app comes back from the background, the controls are reset so a stick drag
    /// interrupted by the pause does not leave the player stuck in motion.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && !_IsDead)
        {
            ReactivateJoystick();
        }
    }

    /// <summary>
    /// Clearing isRun and isWalk means the next stick movement passes the "not already
    /// running/walking" checks and triggers a fresh animation.
    /// </summary>
    private void ReactivateJoystick()
    {

        joystickScript.activated = false;
        joystickScript.activated = true;

        UpButtonNotMoving(false);
        isRun = false;
        isWalk = false;

        if (_WeaponState < 3)
        {
            animControll.SetTrigger("Idle");
        }
        else
        {
            animControll.SetTrigger("IdleRifle");
        }
    }

    
    /// <summary>
    /// Hit by a car: costs 10 health and plays the slip animation. The joystick is disabled until
    /// RestartAfterAccidentByCar turns it back on. Dead players are ignored.
    /// </summary>
    public void AccidentByCar()
    {
        if (_IsDead)
        {
            return;
        }
        // Calling SetWeaponState with false does not change the weapon. It only reapplies the
        // current weapon's icons, controls and idle trigger.
        if(_WeaponState > 0)
        {
            SetWeaponState(false);
        }
        
        currentHealth -= 10;
        healthSlider.value = currentHealth / 100.0f;
        animControll.SetTrigger("Slip");
        
        // The hospital hint appears at 20 health or less, but only when no other hint is on
        // screen.
        if (currentHealth <= levelHealthForMessageHelp && !isTextImageMessageHelpShowen)
        {
            StartCoroutine(ShowTextImageMessageHelp(TalkigsScript.HospitalMessage[GameControllerScript._currentLang]));
        }

        joystickScript.enabled = false;

        StartCoroutine(RestartAfterAccidentByCar());
    }

    /// <summary>
    /// Holds isJabbing so no other action can start during the half-second recovery. Death is
    /// checked with "below 0", so at exactly 0 health the player still recovers and stands up.
    /// </summary>
    public IEnumerator RestartAfterAccidentByCar()
    {
            isJabbing = true;
            if (currentHealth < 0)
            {
                StartCoroutine(TakeDead(null));
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                joystickScript.enabled = true;
                StartStopAnimation();
            }

            isJabbing = false;
    }


    /// <summary>
    /// The trigger fires only on the change from not running to running, so repeated stick events
    /// do not restart the run animation every frame.
    /// </summary>
    public void StartRunAnimation()
    {
        if (!isRun)
        {
            joystickScript.tmSpeed = tmSpeedCurrent;

            animControll.speed = 1;
            if(_WeaponState < 3)
            {
                animControll.SetTrigger("Run");
            }
            else
            {
                animControll.SetTrigger("RunRifle");
            }
            
            isRun = true;
        }
        isWalk = false;
    }

    public void MovingByJoyStick(Vector2 vectorMove)
    {

        if(isJabbing || isResting || isByDamage || isNotMovingButtonPressed || _IsSeatingInCar)
        {
            joystickScript.tmSpeed = 0;
            UpButtonNotMoving(true);
            return;
        }

        joystickScript.tmSpeed = tmSpeedCurrent;
        

        
        if(_IsTightToRun) StartCoroutine(StartTightToRun());
        
        // Running needs no fight stance, permission to run, a stick pushed past 0.55 and a speed
        // cap above 4. Right after a rest the cap is tmSpeedStart / 3, for example 2 when the
        // start speed is 6, so only walking is possible.
        if (!isReadyFight && canRun && vectorMove.magnitude > 0.55f && tmSpeedCurrent > 4)
        {
            StartRunAnimation();
        }
        else if (canWalk)
        {
            StartWalkAnimation();

            // In fight stance, the player moves at speed 1 while facing the opponent, with the y
            // difference removed so the body stays upright, and the animation rate follows how far
            // the stick is pushed.
            if (isReadyFight)
            {
                joystickScript.tmSpeed = 1;
                animControll.speed = vectorMove.magnitude * 1;
                if (_personForFight != null)
                {
                    this.transform.LookAt(_personForFight.transform.position + new Vector3(0.0f, this.transform.position.y - _personForFight.transform.position.y, 0.0f));
                }
            }
            else if (tmSpeedCurrent > 4)
            {
                joystickScript.tmSpeed = tmSpeedCurrent * 0.7f;
                animControll.speed = vectorMove.magnitude * 2.5f;
            }
        }
        else
        {
            StartStopAnimation();
        }

        

    }

    /// <summary>
    /// Feeds the camera's yaw to each enabled stick as its rotation offset, so "up" on a stick
    /// always means away from the camera.
    /// </summary>
    public void MovingByTouchPad(Vector2 vectorMove)
    {
        if (CarPlayerScript.isInTankNow && joystickCarScript.isActiveAndEnabled)
        {
            joystickCarScript.tmAdditionnalRotation = cameraPoint.rotation.eulerAngles.y;
        }


        if (joystickScript.isActiveAndEnabled)
        {
            joystickScript.tmAdditionnalRotation = cameraPoint.transform.rotation.eulerAngles.y;
        }

        if (joystickShootScript.isActiveAndEnabled)
        {
            joystickShootScript.tmAdditionnalRotation = cameraPoint.transform.rotation.eulerAngles.y;
        }
    }


    /// <summary>
    /// Triggers a walk only on the change into walking. For hand or bat in fight stance, the fight
    /// walk is skipped while a strike or a hit reaction is playing.
    /// </summary>
    public void StartWalkAnimation()
    {
        isRunPunching = false;
        if (!isWalk)
        {
            if (_WeaponState < 3)
            {
                if (isReadyFight && _WeaponState < 2)
                {
                    if (!isJabbing)
                    {
                        if (!isByDamage)
                        {
                            animControll.SetTrigger("WalkFight");
                        }
                    }

                }
                else
                {
                    animControll.SetTrigger("Walk");
                }
            }
            else
            {
                animControll.SetTrigger("WalkRifle");
            }

            if (joystickScript.isActiveAndEnabled)
            {
                joystickScript.tmAdditionnalRotation = cameraPoint.transform.rotation.eulerAngles.y;
            }

            if (joystickShootScript.isActiveAndEnabled)
            {
                joystickShootScript.tmAdditionnalRotation = cameraPoint.transform.rotation.eulerAngles.y;
            }

            isWalk = true;
        }
        isRun = false;

        // Once police have come out of their car, walking stops both alarm sounds.
        if(PoliceWalkScript._IsPoliceLaunchedFromCar)
        {
            alarmAudio.Stop();
            alarm1Audio.Stop();
        }

    }



    /// <summary>
    /// Returns straight away while movement is frozen, so an idle trigger cannot cut into a strike,
    /// shot or seating animation that froze the stick.
    /// </summary>
    public void StartStopAnimation()
    {
        isRunPunching = false;
        if (isNotMovingButtonPressed)
        {
            return;
        }
        
        
        // When in fight stance, the player goes back to the fight stance pose instead of plain
        // idle.
        if (!_IsDead)
        {
            
            if(isReadyFight)
            {
                SetReadyFight();
            }
            else if (_WeaponState < 3)
            {
                animControll.SetTrigger("Idle");
            }
            else
            {
                animControll.SetTrigger("IdleRifle");
            }

            isRun = false;
            isWalk = false;
        }
        
    }


    /// <summary>
    /// Waits 0.05 seconds, stands the player idle, then shows the selected firearm, its reticle and
    /// ammo text and hands input to the shooting stick and pad. Weapon states 0 and 1 only get the
    /// idle trigger.
    /// </summary>
    public IEnumerator StopForShooting()
    {

        yield return new WaitForSeconds(0.05f);

        if (_WeaponState < 3)
        {
            animControll.SetTrigger("Idle");
        }
        else
        {
            animControll.SetTrigger("IdleRifle");
        }


        if (_WeaponState == 2)
        {
            pistol.SetActive(true);
            pistolAim.SetActive(true);
            bulletText.enabled = true;
            joystickScript.enabled = false;
            joystickShootScript.enabled = true;

            touchPadShootScript.SetActive(true);
            touchPadStrikeScript.SetActive(false);
        }
        else if (_WeaponState == 3)
        {
            rifle.SetActive(true);
            pistolAim.SetActive(true);
            bulletText.enabled = true;
            joystickScript.enabled = false;
            joystickShootScript.enabled = true;

            touchPadShootScript.SetActive(true);
            touchPadStrikeScript.SetActive(false);
        }
        else if (_WeaponState == 4)
        {
            machineGun.SetActive(true);
            pistolAim.SetActive(true);
            bulletText.enabled = true;
            joystickScript.enabled = false;
            joystickShootScript.enabled = true;

            touchPadShootScript.SetActive(true);
            touchPadStrikeScript.SetActive(false);
        }
    }



    /// <summary>
    /// Toggles the whole traffic group on or off.
    /// </summary>
    public void SwithCars()
    {
        cars.SetActive(!cars.activeSelf);
    }

    /// <summary>
    /// Refused while busy, hurt or seating into a car. Freezing the stick here means the player
    /// cannot drift during the jab, and StartJab releases it at the end.
    /// </summary>
    public void StartJabAnimation()
    {



        if (!isJabbing && !isByDamage && !_IsSeatingInCar)
        {
            UpButtonNotMoving(true);
            StartCoroutine(StartJab());

        }

    }

    public void StartKickAnimation()
    {
        if (!isJabbing && !isByDamage && !_IsSeatingInCar)
        {
            UpButtonNotMoving(true);
            StartCoroutine(StartKickStrike());
        }
    }

    /// <summary>
    /// Jab timeline: trigger at 0, hit sphere on at 0.25 s and off at 0.85 s, flags cleared at 1.05
    /// s, and the stick released at 1.3 s. The animator runs at 2.5× until the flags clear.
    /// </summary>
    public IEnumerator StartJab()
    {

        if (CheckNearByWalkingPersons())
        {
            SetReadyFight();
        }

        isJabbing = true;
        _IsJabStrikeShootNow = true;
        _HandStrikePowerMulty = 1;

        joystickScript.tmSpeed = 0;
        animControll.speed = 2.5f;

        // Range(0, 3) gives 0, 1 or 2, which selects "Jab", "Jab1" or "Jab2". Only "Jab1" counts
        // as a body hit.
        int randJab = Random.Range(0, 3);
        string jabStr = "Jab";

        if (randJab > 0)
        {
            jabStr += randJab.ToString();
        }

        if(randJab == 1) _IsHeadStrike = false;
                    else _IsHeadStrike = true;
        

        //correct position if near
        if (_personForFight != null && _personForFight.distance < 2.4f)
        {
            //correct angle
            float prevAngle = this.transform.rotation.y;
            this.transform.LookAt(_personForFight.transform.position + new Vector3(0.0f, this.transform.position.y - _personForFight.transform.position.y, 0.0f));

            this.transform.position = _personForFight.transform.position - (this.transform.forward * 1.4f);
             joystickScript.tmAdditionnalRotation += prevAngle - this.transform.rotation.y;
        }
        
        
        

        animControll.SetTrigger(jabStr);

        yield return new WaitForSeconds(0.25f);
        jabSphereCollider.enabled = true;

        if (jabAudio != null)
        {
            jabAudio.Play();
        }

        yield return new WaitForSeconds(0.6f);
        jabSphereCollider.enabled = false;
        yield return new WaitForSeconds(0.2f);
        
        animControll.speed = 1f;

        isJabbing = false;
        _IsJabStrikeShootNow = false;

        // The first jab made at waypoint 0 shows the exit-menu hint, once per instance.
        if(!isShonenHelpMenuExit && GameControllerScript._currentWayPoint == 0)
        {
            isShonenHelpMenuExit = true;
            StartCoroutine(ShowTextImageMessageHelp(TalkigsScript.ExitMenuMessage[GameControllerScript._currentLang]));
        }

        isWalk = false;
        isRun = false;
        // Scans again after the jab so fight stance and the facing direction match who is still in
        // range.
        CheckNearByWalkingPersons();

        this.transform.rotation = new Quaternion(0.0f, this.transform.rotation.y, this.transform.rotation.z, this.transform.rotation.w);

        yield return new WaitForSeconds(0.25f);
        UpButtonNotMoving(false);
        // Outside a fight, turning while moving is restored, since fight stance had switched it
        // off.
        if (!isReadyFight && !joystickScript.isTurnAndMove) joystickScript.isTurnAndMove = true;


    }

    /// <summary>
    /// Bat swing: always counts as a head hit and snaps to any chosen opponent, and
    /// CheckNearByWalkingPersons only picks opponents within 3 units. Timeline: hit sphere on at
    /// 0.2 s, off at 0.4 s, flags cleared at 0.65 s, stick released at 1.4 s.
    /// </summary>
    public IEnumerator StartBatStrike()
    {
        CheckNearByWalkingPersons();

        isJabbing = true;
        _IsJabStrikeShootNow = true;

        joystickScript.tmSpeed = 0;

        _IsHeadStrike = true;

        if (_personForFight != null)
        {
            //correct angle
            float prevAngle = this.transform.rotation.y;
            this.transform.LookAt(_personForFight.transform.position + new Vector3(0.0f, this.transform.position.y - _personForFight.transform.position.y, 0.0f));
            this.transform.position = _personForFight.transform.position - (this.transform.forward * 1.4f);
            joystickScript.tmAdditionnalRotation += prevAngle - this.transform.rotation.y;
        }
        animControll.speed = 1.2f;

        animControll.SetTrigger("BiteStrike");

        yield return new WaitForSeconds(0.2f);
        jabSphereCollider.enabled = true;

        if (batStrikeAudio != null)
        {
            batStrikeAudio.Play();
        }

        yield return new WaitForSeconds(0.2f);
        jabSphereCollider.enabled = false;
        yield return new WaitForSeconds(0.25f);
        

        isJabbing = false;
        animControll.speed = 1;
        _IsJabStrikeShootNow = false;

        isWalk = false;
        isRun = false;
        CheckNearByWalkingPersons();

        this.transform.rotation = new Quaternion(0.0f, this.transform.rotation.y, this.transform.rotation.z, this.transform.rotation.w);

        yield return new WaitForSeconds(0.75f);
        UpButtonNotMoving(false);
        if (!isReadyFight && !joystickScript.isTurnAndMove) joystickScript.isTurnAndMove = true;

    }

    /// <summary>
    /// Kick: the damage multiplier is 2, Range(0, 4) selects "Kick" to "Kick3", and only "Kick1" is
    /// a body hit. The snap distance is 2.5. Timeline: sound at 0, hit sphere on at 0.2 s, off at
    /// 0.4 s, flags cleared at 0.65 s, stick released at 0.9 s.
    /// </summary>
    public IEnumerator StartKickStrike()
    {

        CheckNearByWalkingPersons();

        isJabbing = true;
        _IsJabStrikeShootNow = true;

        _HandStrikePowerMulty = 2;

        joystickScript.tmSpeed = 0;
        animControll.speed = 1.2f;

        int randKick = Random.Range(0, 4);
        string kickStr = "Kick";

        if (randKick > 0)
        {
            kickStr += randKick.ToString();
        }

        if (randKick == 1) _IsHeadStrike = false;
        else _IsHeadStrike = true;

        //correct position if near
        if (_personForFight != null && _personForFight.distance < 2.5f)
        {
            //correct angle
            float prevAngle = this.transform.rotation.y;
            this.transform.LookAt(_personForFight.transform.position + new Vector3(0.0f, this.transform.position.y - _personForFight.transform.position.y, 0.0f));
            this.transform.position = _personForFight.transform.position - (this.transform.forward * 1.4f);
            joystickScript.tmAdditionnalRotation += prevAngle - this.transform.rotation.y;
        }


        animControll.SetTrigger(kickStr);

        if (kickAudio != null)
        {

            kickAudio.Play();
        }

        yield return new WaitForSeconds(0.2f);

        jabSphereCollider.enabled = true;
        yield return new WaitForSeconds(0.2f);
        jabSphereCollider.enabled = false;

        yield return new WaitForSeconds(0.25f);

        isJabbing = false;
        _IsJabStrikeShootNow = false;
        
        isWalk = false;
        isRun = false;
        animControll.speed = 1;
        CheckNearByWalkingPersons();

        this.transform.rotation = new Quaternion(0.0f, this.transform.rotation.y, this.transform.rotation.z, this.transform.rotation.w);

        yield return new WaitForSeconds(0.25f);
        UpButtonNotMoving(false);
        if (!isReadyFight && !joystickScript.isTurnAndMove) joystickScript.isTurnAndMove = true;
    }


    /// <summary>
    /// Runs on each quarter-second tick. It updates the clock, moves fatigue up or down, shows ads
    /// on a timer and stops a run animation left playing after the stick is released.
    /// </summary>
    public void RunIndicator()
    {
        // Whole seconds shown as mm:ss with leading zeros: 754.3 gives 754, which shows as
        // "12:34". Minutes are not capped, so 100 minutes or more show three digits.
        sec = (int)(Time.time + additionalTime);
        secT = (sec % 60).ToString();
        if(sec % 60 < 10)
        {
            secT = "0" + secT;
        }

        minT = (sec / 60).ToString();
        if (sec / 60 < 10)
        {
            minT = "0" + minT;
        }

        currentTimeText.text =  minT + ":" + secT;


        // The slider is drawn before this tick's fatigue change, so it shows the value from the
        // previous tick.
        if (currentRunEnergy != sliderRun.fillAmount)
        {
            sliderRun.fillAmount = currentRunEnergy;
        }

        // Fatigue only builds while running with the controls visible: +0.015 × multiplier per
        // tick. With multiplier 1, about 67 ticks (about 16.7 s of running) reach 1.0 and force a
        // rest, and both walking and running are locked.
        if (isRun && canvasControl.activeSelf)
        {
            currentRunEnergy += 0.015f * currentRunEnergyCoefMulty;
            if (currentRunEnergy >= 1.0f)
            {
                isResting = true;
                StartStopAnimation();
                StartCoroutine(RestFromRun());
                canRun = canWalk = false;
            }
        }
        else
        {
            // Recovery removes 0.02 per tick. Running is allowed again once fatigue falls below
            // 0.25, which takes about 38 ticks (9.5 s) from 1.0.
            if (currentRunEnergy > 0)
            {
                currentRunEnergy -= 0.02f;
                if (currentRunEnergy < 0.25)
                {
                    canRun = true;
                    joystickScript.tmSpeed = tmSpeedStart;
                }
            }
        }

        if (sec % 30 == 0 && sec > 10 && sec < 30 && sec > lastAppodealShow && cars.activeSelf && cars.activeInHierarchy)
        {


            if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO))
            {
                AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO);
            }
            else
            {
                AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
            }

            lastAppodealShow = sec;



        }

        // Shows an ad on a whole ten-second mark more than 120 seconds after the last one, when
        // the player is not mid-action and traffic is active. Starting from 0, the first is at
        // second 130 and the next at 260. A non-skippable video is used when one has loaded, and
        // an interstitial otherwise.
        if (sec % 10 == 0 && sec > 10 && sec > (lastAppodealShow + 120) && !isJabbing && cars.activeSelf && cars.activeInHierarchy)
        {


            if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO))
            {
                AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO);
            }
            else
            {
                AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
            }

            lastAppodealShow = sec;



        }

        // On foot only: if the stick is released but the animator is still in the run state, the
        // player is forced to idle and the flags are cleared. Rifle states check only the shooting
        // stick, since that is the stick enabled for them.
        if (!_IsSeatingInCar && !_IsCarControll)
        {
            if (_WeaponState < 3)
            {
                if ((joystickScript.enabled && !joystickScript.isOnDrag) || (joystickShootScript.enabled && !joystickShootScript.isOnDrag))
                {
                    if (animControll.GetCurrentAnimatorStateInfo(0).IsName("running"))
                    {
                        animControll.SetTrigger("Idle");
                        isWalk = false;
                        isRun = false;
                    }
                }

            }
            else
            {
                if ((joystickShootScript.enabled && !joystickShootScript.isOnDrag))
                {
                    if (animControll.GetCurrentAnimatorStateInfo(0).IsName("rifle_run"))
                    {
                        animControll.SetTrigger("IdleRifle");
                        isWalk = false;
                        isRun = false;
                    }
                }

            }
        }
    }



        /// <summary>
        /// Forced rest: stop animation, idle after 0.7 s, walking at a third of the start speed
        /// after 1.7 s (for example 2 when the start speed is 6, below the run threshold of 4), and
        /// full speed and running after 8.7 s.
        /// </summary>
        public IEnumerator RestFromRun()
    {
        joystickScript.tmSpeed = 0;
        tmSpeedCurrent = 0;

        animControll.SetTrigger("Stop");

        yield return new WaitForSeconds(0.7f);
        if (_WeaponState < 3)
        {
            animControll.SetTrigger("Idle");
        }
        else
        {
            animControll.SetTrigger("IdleRifle");
        }

        yield return new WaitForSeconds(1.0f);

        isResting = false;
        isNotMovingButtonPressed = false;
        UpButtonNotMoving(false);
        canWalk = true;
        isWalk = false;
        isRun = false;
        joystickScript.tmSpeed = tmSpeedStart / 3.0f;
        tmSpeedCurrent = tmSpeedStart / 3.0f;

        yield return new WaitForSeconds(7.0f);
        canRun = true;
        joystickScript.tmSpeed = tmSpeedStart;
        tmSpeedCurrent = tmSpeedStart;
        isWalk = false;
        isRun = false;

    }

    /// <summary>
    /// Rebuilds the main radar from the two objects found by name, clearing the list first so
    /// repeated calls do not add duplicates.
    /// </summary>
    public void SetRadarPoint()
    {
        RadarScript.trackedObjects.Clear();
        GameObject searchPoint = GameObject.Find("CarRadarPoint");
        RadarScript.trackedObjects.Add(searchPoint);
        searchPoint = GameObject.Find("TargetRadarPoint");
        RadarScript.trackedObjects.Add(searchPoint);

        GetComponentInChildren<RadarScript>().createRadarObjects();

    }
    /// <summary>
    /// Adds only the car radar points within 30 units of where the player stands when this is
    /// called. Points farther away are not added until the next call.
    /// </summary>
    public void SetRadarCarPoint()
    {
        RadarCarScript.trackedObjects.Clear();
        foreach (GameObject point in GameObject.FindGameObjectsWithTag("CarRadarPoint"))
        {
            if(Vector3.Distance(this.transform.position, point.transform.position) < 30)
            {
                RadarCarScript.trackedObjects.Add(point);
            }
            
        }

        

        GetComponentInChildren<RadarCarScript>().createRadarObjects();

    }

    /// <summary>
    /// Tags are checked in order and the first match wins. Enemy hit spheres are recognised by the
    /// collider's ToString, which includes its component type. The damage cases are skipped during
    /// a hit reaction, so hits cannot stack.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!isJabbing && !isByDamage && other.gameObject.tag == "Enemy" && other.ToString().Contains("SphereCollider"))
        {
            StartCoroutine(TakeDamageFromJab(other.transform));
        }
        else if (!isByDamage && other.gameObject.tag == "BulletPolice")
        {
            StartCoroutine(TakeDamageFromBullet(other.transform.parent.parent));
            other.gameObject.SetActive(false);
        }
        else if (!isByDamage && other.gameObject.tag == "BiteStrike")
        {
            StartCoroutine(TakeDamageFromBiteStrike(other.transform));
        }


        else if (other.gameObject.tag == "BulletMag")
        {
            if (_IsGotPistol || _IsGotRifle || _IsGotMachinGan)
            {
                currentBullets += 20;
                currentBulletsRifle += 15;
                currentBulletsMachineGan += 150;
                if (_WeaponState == 2)
                {
                    bulletText.text = currentBullets.ToString();
                }
                else if (_WeaponState == 3)
                {
                    bulletText.text = currentBulletsRifle.ToString();
                }
                else if (_WeaponState == 4)
                {
                    bulletText.text = currentBulletsMachineGan.ToString();
                }

                pistolReload.Play();
            }


            other.gameObject.SetActive(false);
        }

        else if (other.gameObject.tag == "Pistol")
        {
            if (!_IsGotPistol)
            {
                _IsGotPistol = true;
            }

            currentBullets += 20;
            currentBulletsRifle += 15;
            currentBulletsMachineGan += 150;

            if (_WeaponState == 2)
            {
                bulletText.text = currentBullets.ToString();
            }
            else if (_WeaponState == 3)
            {
                bulletText.text = currentBulletsRifle.ToString();
            }
            else if (_WeaponState == 4)
            {
                bulletText.text = currentBulletsMachineGan.ToString();
            }

            if (other.gameObject.GetComponentInParent<WalkinPersonScript>())
            {
                other.gameObject.GetComponentInParent<WalkinPersonScript>().isHavePistol = false;
                other.gameObject.GetComponentInParent<WalkinPersonScript>().isReadyShoot = false;
            }

            other.gameObject.SetActive(false);
            pistolReload.Play();
        }
        else if (other.gameObject.tag == "Bat")
        {
            if (!_IsGotBat)
            {
                _IsGotBat = true;
            }

            other.gameObject.SetActive(false);
        }
        else if (other.gameObject.tag == "Rifle")
        {
            _IsGotRifle = true;
            other.gameObject.SetActive(false);
        }
        else if (other.gameObject.tag == "MachineGun")
        {
            _IsGotMachinGan = true;
            other.gameObject.SetActive(false);
        }
        else if (GameControllerScript._IsZombieGame && other.gameObject.tag != "Ground")
        {
            StartCoroutine(StopBeforeCollider());
        }
        else if (!_IsFindingAimForShoot && other.gameObject.layer == LayerMask.NameToLayer("PeopleWalking"))
        {
            _personForFight = other.GetComponent<WalkinPersonScript>();
            if(_personForFight != null && !isRunPunching && isRun && _personForFight.CurrentState < 6)
            {
                StartCoroutine(PunchAwayPeople());
            }
        }
    }

    /// <summary>
    /// Routes any hit passed in this way through the same handling as an enemy jab.
    /// </summary>
    void Damage(Transform transformDamage)
    {
        StartCoroutine(TakeDamageFromJab(transformDamage));
    }

    /// <summary>
    /// Pushes the player back at 5 units/s and locks walking for 1.25 s, then restores speed from
    /// tmSpeedCurrent, so any slowdown still in force is kept.
    /// </summary>
    public IEnumerator StopBeforeCollider()
    {

        isByDamage = true;
        joystickScript.tmSpeed = 0;
        canWalk = false;
        
        this.GetComponent<Rigidbody>().AddForce(-this.transform.forward * 5.0f, ForceMode.VelocityChange);
        
        animControll.SetTrigger("Stop");

        yield return new WaitForSeconds(1.25f);
        if (_WeaponState < 3)
        {
            animControll.SetTrigger("Idle");
        }
        else
        {
            animControll.SetTrigger("IdleRifle");
        }

        
        joystickScript.tmSpeed = tmSpeedCurrent;
        canWalk = true;
        isWalk = false;
        isRun = false;
        isByDamage = false;
    }



    public void UpdateHealthSlider()
    {
        healthSlider.value = currentHealth / 100.0f;
    }

    /// <summary>
    /// Each police bullet costs 20 health and has no hit animation or lock. The blood height rises
    /// with time % 3: at time = 10.6 the offset is 1.5 + 1.6 / 15 ≈ 1.61. Here death triggers at 0
    /// or below.
    /// </summary>
    public IEnumerator TakeDamageFromBullet(Transform transformDamage)
    {

        bloodParticleSystem.transform.position = this.transform.position + new Vector3(0, 1.5f + (time % 3) / 15, 0) - transformDamage.forward * 0.15f;
        bloodParticleSystem.transform.LookAt(transformDamage.parent.parent);
        bloodParticleSystem.Play();

        currentHealth -= 20;
        healthSlider.value = currentHealth / 100.0f;
        if (currentHealth <= 0)
        {
            StartCoroutine(TakeDead(transformDamage));
        }
        else if (currentHealth <= levelHealthForMessageHelp && !isTextImageMessageHelpShowen)
        {
            StartCoroutine(ShowTextImageMessageHelp(TalkigsScript.HospitalMessage[GameControllerScript._currentLang]));
        }

        yield return null;
    }

    /// <summary>
    /// Bite or strike hit: the stick is switched off, a hit animation plays, and after 0.1 s there
    /// is a backward impulse of 400 and 10 damage. On survival the player returns to the fight,
    /// idle or rifle pose over 0.4 s plus 0.75 s.
    /// </summary>
    public IEnumerator TakeDamageFromBiteStrike(Transform transformDamage)
    {
        joystickScript.activated = false;

        isByDamage = true;

        bloodParticleSystem.transform.position = this.transform.position + new Vector3(0, 1.75f, 0) - transformDamage.forward * 0.1f;
        bloodParticleSystem.transform.LookAt(transformDamage);
        bloodParticleSystem.Play();
        if (currentHealth > 0)
        {
            animControll.SetTrigger("TakeJab");
        }
        yield return new WaitForSeconds(0.1f); 

        this.GetComponent<Rigidbody>().AddForce(-this.transform.forward * 400.0f, ForceMode.Impulse);
        strikeAudio.Play();
        currentHealth -= 10;
        healthSlider.value = currentHealth / 100.0f;
        // Below 0 the player dies, and isByDamage and the stick stay locked because TakeDead takes
        // over.
        if (currentHealth < 0)
        {
            StartCoroutine(TakeDead(null));
        }
        else
        {
            if(currentHealth <= levelHealthForMessageHelp && !isTextImageMessageHelpShowen)
            {
                StartCoroutine( ShowTextImageMessageHelp(TalkigsScript.HospitalMessage[GameControllerScript._currentLang]));
            }

            yield return new WaitForSeconds(0.4f);
            if (currentHealth > 0)
            {
                if (isReadyFight)
                {
                    animControll.SetTrigger("ReadyFight");
                }
                else if (_WeaponState < 3)
                {
                    animControll.SetTrigger("Idle");
                }
                else
                {
                    animControll.SetTrigger("IdleRifle");
                }
                yield return new WaitForSeconds(0.75f);
                
            }
            isByDamage = false;
        }
        if (currentHealth >= 0)
        {
            this.transform.rotation = new Quaternion(0.0f, this.transform.rotation.y, this.transform.rotation.z, this.transform.rotation.w);
            joystickScript.activated = true;
        }
        

    }

    /// <summary>
    /// Enemy jab damage: the amount depends on the attacker's _WeaponStrike and head/body flag. A
    /// 0.1 s delay lets the hit land in time with the attacker's animation.
    /// </summary>
    public IEnumerator TakeDamageFromJab(Transform transformDamage)
    {
        isByDamage = true;

        UpButtonNotMoving(true);
        yield return new WaitForSeconds(0.1f);

        // Head hits cost 8 at a strike value of 10, 5 below 10 and 15 above. Body hits cost 3 at
        // 10 or less and 15 above. For example, a body hit with strike value 30 takes 15.
        if (WalkinPersonScript._IsHeadStrike)
        {
            if (WalkinPersonScript._WeaponStrike == 10)
            {
                currentHealth -= 8;
            }
            else if (WalkinPersonScript._WeaponStrike < 10)
            {
                currentHealth -= 5;
            }
            else if (WalkinPersonScript._WeaponStrike > 10)
            {
                currentHealth -= 15;
            }
        }
        else
        {
            if (WalkinPersonScript._WeaponStrike <= 10)
            {
                currentHealth -= 3;
            }
            else if (WalkinPersonScript._WeaponStrike > 10)
            {
                currentHealth -= 15;
            }
        }

        if (currentHealth > 0)
        {
            if (WalkinPersonScript._IsHeadStrike)
            {
                animControll.speed = 2;
                animControll.SetTrigger("TakeJab");
            }
            else
            {
                animControll.speed = 3;
                animControll.SetTrigger("TakeBody");
            }


            // Blood shows for head hits at strike value 10 and for any hit at value 30.
            if ((WalkinPersonScript._IsHeadStrike && WalkinPersonScript._WeaponStrike == 10) || (WalkinPersonScript._WeaponStrike == 30))
            {

                bloodParticleSystem.transform.position = this.transform.position + new Vector3(0, 1.75f, 0) - transformDamage.forward * 0.1f;
                bloodParticleSystem.transform.LookAt(transformDamage);
                bloodParticleSystem.Play();
            }
        }
        strikeAudio.Play();

        healthSlider.value = currentHealth / 100.0f;
        if (currentHealth < 0)
        {
            StartCoroutine(TakeDead(null));
        }
        else
        {

            if (currentHealth <= levelHealthForMessageHelp && !isTextImageMessageHelpShowen)
            {
                StartCoroutine(ShowTextImageMessageHelp(TalkigsScript.HospitalMessage[GameControllerScript._currentLang]));
            }

            yield return new WaitForSeconds(0.4f);
            // If the player was moving when hit, control comes back straight away. A player
            // standing still waits another 0.25 s.
            if (isWalk || isRun)
            {
                isWalk = false;
                isRun = false;
                isByDamage = false;
            }
            else
            {
                if (currentHealth >= 0)
                {
                    isWalk = false;
                    isRun = false;
                    yield return new WaitForSeconds(0.25f);
                    
                }
                isByDamage = false;
            }



        }
        if (currentHealth >= 0)
        {
            this.transform.rotation = new Quaternion(0.0f, this.transform.rotation.y, this.transform.rotation.z, this.transform.rotation.w);
        }
        // Resets the speed raised for the hit animation, whichever branch ran, so later animations
        // play at normal rate.
        animControll.speed = 1.0f;


        UpButtonNotMoving(false);
    }

    /// <summary>
    /// Switches the whole control layout. Driving shows car and tank controls, hides and freezes
    /// the player body and points the camera at the car. On foot reverses all of that and picks the
    /// strike or shoot pad from the weapon.
    /// </summary>
    public void SwitchCanvasControlCar(bool isToCar)
    {
        if (isToCar)
        {
            // Images are sorted by tag. Tank controls show only while CarPlayerScript.isInTankNow
            // is set, and images with any other tag keep their current state.
            foreach (Image contrIm in canvasControl.GetComponentsInChildren<Image>())
            {
                if (contrIm.gameObject.tag == "CarControl")
                {
                    contrIm.enabled = true;
                }
                else if (contrIm.gameObject.tag == "PersonControl")
                {
                    contrIm.enabled = false;
                }
                else if (CarPlayerScript.isInTankNow && contrIm.gameObject.tag == "TankControl")
                {
                    contrIm.enabled = true;
                }
                else if (!CarPlayerScript.isInTankNow && contrIm.gameObject.tag == "TankControl")
                {
                    contrIm.enabled = false;
                }
            }

            if (_CarFuelSlider != null)
            {
                _CarFuelSlider.SetActive(true);
                _CarGangedForDrive.GetComponent<CarPlayerScript>()._CarFuelSlider = _CarFuelSlider.GetComponentInChildren<Slider>();
            }

            joystickScript.enabled = false;
            joystickCarScript.enabled = true;
            joystickShootScript.enabled = false;

            touchPadShootScript.SetActive(false);
            touchPadStrikeScript.SetActive(false);

            // The tank camera follows higher and farther (4, 10) than the car camera (3, 7). This
            // branch sets _CarFuelSlider without the null check used above, so the slider must be
            // assigned.
            if (CarPlayerScript.isInTankNow)
            {
                _CarFuelSlider.SetActive(false);
                carSppedText.gameObject.SetActive(false);
                joystickCarScript.followHeight = 4;
                joystickCarScript.followDistance = 10;
            }
            else
            {
                _CarFuelSlider.SetActive(true);
                carSppedText.gameObject.SetActive(true);
                joystickCarScript.followHeight = 3;
                joystickCarScript.followDistance = 7;
            }

            _IsCarControll = true;


            // The player rides along hidden: colliders off, no gravity and kinematic, so the
            // player cannot collide with the car it is parented to.
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = true;
            foreach (SkinnedMeshRenderer item in GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                item.enabled = false;
            }

            GetComponent<RadarCarScript>()._IsShown = false;
            if (GameObject.Find("RadarCarCamera").GetComponent<Camera>())
            {
                GameObject.Find("RadarCarCamera").GetComponent<Camera>().enabled = false;
            }

            // Lowers the angular drag on the drivable car. SitInCar had raised it to 200 to keep
            // the car still while the player gets in.
            _CarGangedForDrive.GetComponent<Rigidbody>().angularDrag = 0.05f;


            // Hides the driver on both copies. This expects the drivable car to have a
            // DriverScript child whenever the parked copy does.
            if (_CarGangedNav.GetComponentInChildren<DriverScript>() && _CarGangedNav.GetComponentInChildren<DriverScript>().gameObject)
            {
                _CarGangedForDrive.GetComponentInChildren<DriverScript>().gameObject.SetActive(false);
                _CarGangedNav.GetComponentInChildren<DriverScript>().gameObject.SetActive(false);
            }


            animControll.SetTrigger("Idle");


            cameraPoint.GetComponent<FollowTarget>().target = _CarGangedForDrive.transform;
            

            // Moves the tagged backdrop sprite to a different height for car, tank and on-foot
            // views.
            GameObject backSptite = GameObject.FindGameObjectWithTag("BackSprite");
            if (backSptite)
            {
                if (!CarPlayerScript.isInTankNow)
                {
                    backSptite.transform.position = new Vector3(backSptite.transform.position.x, -9.4f, backSptite.transform.position.z);
                }
                else
                {
                    backSptite.transform.position = new Vector3(backSptite.transform.position.x, -10.12f, backSptite.transform.position.z);
                }
            }


        }
        else
        {
            foreach (Image contrIm in canvasControl.GetComponentsInChildren<Image>())
            {
                if (contrIm.gameObject.tag == "CarControl")
                {
                    contrIm.enabled = false;
                }
                else if (contrIm.gameObject.tag == "PersonControl")
                {
                    contrIm.enabled = true;
                }

                else if (contrIm.gameObject.tag == "TankControl")
                {
                    contrIm.enabled = false;
                }
            }

            joystickScript.enabled = true;
            joystickCarScript.enabled = false;
            joystickShootScript.enabled = false;

            _CarFuelSlider.SetActive(false);

            _IsCarControll = false;

            if (carSppedText != null)
            {
                carSppedText.gameObject.SetActive(false);
            }

            GetComponent<BoxCollider>().enabled = true;
            GetComponent<CapsuleCollider>().enabled = true;
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().isKinematic = false;

            foreach (SkinnedMeshRenderer item in GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                item.enabled = true;
            }

            GetComponent<RadarCarScript>()._IsShown = true;
            if (GameObject.Find("RadarCarCamera") && GameObject.Find("RadarCarCamera").GetComponent<Camera>())
            {
                GameObject.Find("RadarCarCamera").GetComponent<Camera>().enabled = true;
            }

            

            // Hand and bat use the strike pad, and the firearms (states 2 and up) use the shoot
            // pad.
            if (_WeaponState < 2)
            {
                touchPadStrikeScript.SetActive(true);
                touchPadShootScript.SetActive(false);
            }
            else
            {
                touchPadStrikeScript.SetActive(false);
                touchPadShootScript.SetActive(true);
            }


            cameraPoint.GetComponent<FollowTarget>().target = this.transform;  

            GameObject backSptite = GameObject.FindGameObjectWithTag("BackSprite");
            if (backSptite)
            {
                backSptite.transform.position = new Vector3(backSptite.transform.position.x, -10.3f, backSptite.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Reapplies the control layout for the current mode without touching physics or visibility. On
    /// foot, it also restores full speed and the current weapon's icons, and then refreshes the
    /// mission text.
    /// </summary>
    public void RefreshControlCanvas()
    {
        if (_IsCarControll)
        {
            // While driving, traffic stops for the car instead of the player.
            pointForStopCars = _CarGangedForDrive.transform;
            foreach (Image contrIm in canvasControl.GetComponentsInChildren<Image>())
            {
                if (contrIm.gameObject.tag == "CarControl")
                {
                    contrIm.enabled = true;
                }
                else if (contrIm.gameObject.tag == "PersonControl")
                {
                    contrIm.enabled = false;
                }
                else if (CarPlayerScript.isInTankNow && contrIm.gameObject.tag == "TankControl")
                {
                    contrIm.enabled = true;
                }
                else if (!CarPlayerScript.isInTankNow && contrIm.gameObject.tag == "TankControl")
                {
                    contrIm.enabled = false;
                }
            }

            

            joystickScript.enabled = false;
            joystickCarScript.enabled = true;
            joystickShootScript.enabled = false;

            touchPadShootScript.SetActive(false);
            touchPadStrikeScript.SetActive(false);

            if (carSppedText != null)
            {
                carSppedText.gameObject.SetActive(true);
            }
            
        }
        else
        {
            pointForStopCars = this.gameObject.transform;
            foreach (Image contrIm in canvasControl.GetComponentsInChildren<Image>())
            {
                if (contrIm.gameObject.tag == "CarControl")
                {
                    contrIm.enabled = false;
                }
                else if (contrIm.gameObject.tag == "PersonControl")
                {
                    contrIm.enabled = true;
                }
                else if (contrIm.gameObject.tag == "TankControl")
                {
                    contrIm.enabled = false;
                }
            }

            joystickScript.enabled = true;

            tmSpeedCurrent = tmSpeedStart;
            joystickScript.tmSpeed = tmSpeedStart;

            joystickCarScript.enabled = false;
            joystickShootScript.enabled = false;

            if(carSppedText != null)
            {
                carSppedText.gameObject.SetActive(false);
            }

            // Only state 0 turns the radar car camera on here. States 1 to 4 switch it off,
            // whereas SetWeaponState turns it on for every state.
            if (_WeaponState == 0)
            {
                
                iconPistol.SetActive(false);
                iconRifle.SetActive(false);
                iconMachinGun.SetActive(false);
                iconBat.SetActive(false);
                iconHand.SetActive(true);
                iconShoot.SetActive(false);
                iconCar.SetActive(true);
                iconStrike.SetActive(true);
                if (iconKick != null)
                {
                    iconKick.SetActive(true);
                }

                joystickShootScript.enabled = false;
                touchPadShootScript.SetActive(false);
                touchPadStrikeScript.SetActive(true);

                joystickScript.enabled = true;
                pistolAim.SetActive(false);
                bulletText.enabled = false;
                radarCarCamera.SetActive(true);
            }
            else if(_WeaponState == 1)
            {
                iconBat.SetActive(true);
                iconPistol.SetActive(false);
                iconRifle.SetActive(false);
                iconMachinGun.SetActive(false);
                iconHand.SetActive(false);
                iconShoot.SetActive(true);
                iconCar.SetActive(true);
                iconStrike.SetActive(true);
                if (iconKick != null)
                {
                    iconKick.SetActive(true);
                }

                joystickShootScript.enabled = false;
                touchPadShootScript.SetActive(false);
                touchPadStrikeScript.SetActive(true);

                joystickScript.enabled = true;
                pistolAim.SetActive(false);
                bulletText.enabled = false;
                radarCarCamera.SetActive(false);
            }
            
            else if (_WeaponState == 2)
            {
                iconPistol.SetActive(true);
                iconRifle.SetActive(false);
                iconMachinGun.SetActive(false);
                iconHand.SetActive(false);
                iconBat.SetActive(false);
                iconShoot.SetActive(true);
                iconCar.SetActive(false);
                iconStrike.SetActive(false);
                if (iconKick != null)
                {
                    iconKick.SetActive(false);
                }
                
                joystickScript.enabled = false;
                joystickShootScript.enabled = true;
                touchPadShootScript.SetActive(true);
                touchPadStrikeScript.SetActive(false);
                pistolAim.SetActive(true);
                bulletText.enabled = true;
                radarCarCamera.SetActive(false);
                bulletText.text = currentBullets.ToString();

                

            }
            else if (_WeaponState == 3)
            {
                iconRifle.SetActive(true);
                iconPistol.SetActive(false);
                iconMachinGun.SetActive(false);
                iconHand.SetActive(false);
                iconBat.SetActive(false);
                iconShoot.SetActive(true);
                iconCar.SetActive(false);
                iconStrike.SetActive(false);
                if (iconKick != null)
                {
                    iconKick.SetActive(false);
                }

                joystickScript.enabled = false;
                joystickShootScript.enabled = true;
                touchPadShootScript.SetActive(true);
                touchPadStrikeScript.SetActive(false);
                pistolAim.SetActive(true);
                bulletText.enabled = true;
                bulletText.text = currentBulletsRifle.ToString();
                radarCarCamera.SetActive(false);
            }
            else if (_WeaponState == 4)
            {
                iconRifle.SetActive(false);
                iconPistol.SetActive(false);
                iconMachinGun.SetActive(true);
                iconHand.SetActive(false);
                iconBat.SetActive(false);
                iconShoot.SetActive(true);
                iconCar.SetActive(false);
                iconStrike.SetActive(false);
                if (iconKick != null)
                {
                    iconKick.SetActive(false);
                }

                joystickScript.enabled = false;
                joystickShootScript.enabled = true;
                touchPadShootScript.SetActive(true);
                touchPadStrikeScript.SetActive(false);
                pistolAim.SetActive(true);
                bulletText.enabled = true;
                bulletText.text = currentBulletsMachineGan.ToString();
                radarCarCamera.SetActive(false);
            }



        }

        SetMessageForMission();
    }

    /// <summary>
    /// Maps the current waypoint index to a mission line in the current language. The checks run in
    /// order and the first match wins: for example, waypoint 16 shows Mission4String. Waypoints not
    /// listed clear the text.
    /// </summary>
    public void SetMessageForMission()
    {
        if (GameControllerScript._currentWayPoint == 0)
        {
            missionInfo.text = TalkigsScript.Mission1String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 4 || GameControllerScript._currentWayPoint == 6 ||
            GameControllerScript._currentWayPoint == 8 || GameControllerScript._currentWayPoint == 10 ||
            GameControllerScript._currentWayPoint == 12 || GameControllerScript._currentWayPoint == 14 ||
            GameControllerScript._currentWayPoint == 18 || GameControllerScript._currentWayPoint == 20 || GameControllerScript._currentWayPoint == 24 || GameControllerScript._currentWayPoint == 26 ||
            GameControllerScript._currentWayPoint == 30 || GameControllerScript._currentWayPoint == 32 || GameControllerScript._currentWayPoint == 34)
        {
            missionInfo.text = TalkigsScript.Mission2String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 1)
        {
            missionInfo.text = TalkigsScript.Mission3String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 2 || GameControllerScript._currentWayPoint == 16 || GameControllerScript._currentWayPoint == 22 || GameControllerScript._currentWayPoint == 28)
        {
            missionInfo.text = TalkigsScript.Mission4String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 3 || GameControllerScript._currentWayPoint == 17 || GameControllerScript._currentWayPoint == 23 || GameControllerScript._currentWayPoint == 29 || GameControllerScript._currentWayPoint == 35)
        {
            missionInfo.text = TalkigsScript.Mission5String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 5 || GameControllerScript._currentWayPoint == 19)
        {
            missionInfo.text = TalkigsScript.Mission6String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 7)
        {
            missionInfo.text = TalkigsScript.Mission7String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 9 || GameControllerScript._currentWayPoint == 25)
        {
            missionInfo.text = TalkigsScript.Mission8String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 11)
        {
            missionInfo.text = TalkigsScript.Mission9String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 13)
        {
            missionInfo.text = TalkigsScript.Mission10String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 15 || GameControllerScript._currentWayPoint == 21 || GameControllerScript._currentWayPoint == 27)
        {
            missionInfo.text = TalkigsScript.Mission11String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 31)
        {
            missionInfo.text = TalkigsScript.Mission12String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 33)
        {
            missionInfo.text = TalkigsScript.Mission13String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 35)
        {
            missionInfo.text = TalkigsScript.Mission14String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 36)
        {
            missionInfo.text = TalkigsScript.Mission15String[GameControllerScript._currentLang];
        }
        else if (GameControllerScript._currentWayPoint == 38)
        {
            missionInfo.text = TalkigsScript.Mission16String[GameControllerScript._currentLang];
        }
        else
        {
            missionInfo.text = string.Empty;
        }
    }


    /// <summary>
    /// Points every traffic CarScript at the given target. While driving, it first waits 1.5 s,
    /// then returns each car's police officer to the car one by one, 1.2 s apart. Exits call it
    /// after SwitchCanvasControlCar(false) has cleared _IsCarControll, so all the cars are
    /// retargeted at once.
    /// </summary>
    public IEnumerator SetNavDestnationForPoliceCar(Transform destinationT)
    {
        if (_IsCarControll)
        {
            yield return new WaitForSeconds(1.5f);
        }

        foreach (CarScript car in cars.GetComponentsInChildren<CarScript>())
        {
            car.positionPlayer = destinationT;

            if (_IsCarControll)
            {
                car.LaunchBackPoliceManInCar();
                yield return new WaitForSeconds(1.2f);
            }
        }
        

        yield return null;
    }

    /// <summary>
    /// One button toggles the car. If already driving, the player gets out. Otherwise the player
    /// gets in, if the parked car has health left and is marked ready. The call is ignored while
    /// busy or when there is no drivable car.
    /// </summary>
    public void SitInCar()
    {
        if (!_CarGangedForDrive || _IsSeatingInCar || isJabbing)
        {
            return;
        }

        if (_IsCarControll)
        {
            if (!CarPlayerScript.isInTankNow)
            {

                StartCoroutine(SeatOutCarAnimation());
            }
            else
            {
                StartCoroutine(SeatOutTankAnimation());
            }

            // Getting out resets the distance at which walkers start to flee to 10. Entering a
            // tank raises it to 100.
            WalkinPersonScript.distanceStartRunAway = 10.0f;


            GameObject backSptite = GameObject.FindGameObjectWithTag("BackSprite");
            if (backSptite)
            {
                backSptite.transform.position = new Vector3(backSptite.transform.position.x, -10.3f, backSptite.transform.position.z);
            }
        }
        else
        {
            
            CarScript car = _CarGangedNav.GetComponentInChildren<CarScript>();
            if (car.currentCarHealth > 0 && car._IsReadyForGanged)
            {
                // The drivable copy is placed at the parked car's pose, 0.1 lower, with angular
                // drag 200 so it stays still while the player walks up. SwitchCanvasControlCar
                // later sets the drag to 0.05.
                _CarGangedForDrive.transform.position = _CarGangedNav.transform.position + new Vector3(0, -0.1f, 0);
                _CarGangedForDrive.transform.rotation = _CarGangedNav.transform.rotation;
                _CarGangedForDrive.GetComponent<Rigidbody>().angularDrag = 200;
                _CarGangedForDrive.SetActive(true);

                // For a tank, the car camera follows cameraPoint. For a car, it follows the car
                // itself.
                if (_CarGangedForDrive.GetComponent<CarPlayerScript>().isTank)
                {
                    CarPlayerScript.isInTankNow = true;
                    CameraCarTokenScript.tokenTransform = cameraPoint;
                }
                else
                {
                    CarPlayerScript.isInTankNow = false;
                    CameraCarTokenScript.tokenTransform = _CarGangedForDrive.transform;
                }




                _CarGangedNav.SetActive(false);
                if(!CarPlayerScript.isInTankNow)
                {
                    StartCoroutine(SeatInCarAnimation2());
                }
                else
                {
                    StartCoroutine(SeatInTankAnimation());

                    // Points the turret touch pad at the tank's head so horizontal swipes turn the
                    // turret.
                    TankBullet = _CarGangedForDrive.GetComponentInChildren<TankShoot>();
                    touchPadBarrelTankScript.axisX.directTransform = TankBullet.tankHeadObject.transform;

                    WalkinPersonScript.distanceStartRunAway = 100;
                }

                CarController._IsTankNow = CarPlayerScript.isInTankNow;
            }
        }
    }

    /// <summary>
    /// Adds to the static money total and redraws "$ " plus the amount. A negative value subtracts.
    /// </summary>
    public void UpdateTextMoney(int additionValue, bool needAudio)
    {
        currentMoney += additionValue;
        currentMoneyText.text = "$ " + currentMoney.ToString();
        if (needAudio)
        {
            moneyTake.Play();
        }

    }

    public void ExitApp()
    {
        Application.Quit();
    }


    /// <summary>
    /// Walking entry sequence: the player runs to the nearest seat waypoint using the NavMeshAgent,
    /// then plays the open, drag-out and seat animations and switches to car controls. The agent
    /// loop ends at waypoint 3 or after about 10 s.
    /// </summary>
    public IEnumerator SeatInCarAnimation()
    {
        _IsSeatingInCar = true;

        DriverScript driver = _CarGangedForDrive.GetComponentInChildren<DriverScript>();

        animControll.SetTrigger("Run");

        Transform[] listWayP = _CarGangedNav.GetComponentInChildren<CarScript>().wayPointToSeatCarList;

        float distance = 0;
        float distanceMin = 999999;
        int nearestTranIndex = 3;

        for (int i = 0; i < listWayP.GetLength(0); i++)
        {
            distance = Vector3.Distance(this.transform.position, listWayP[i].position);
            if (distance < distanceMin)
            {
                distanceMin = distance;
                nearestTranIndex = i;
            }
        }

        // Side correction after the player faces the car: a nearest waypoint below 3 that lies on
        // the player's left moves one step on. Waypoint 4 on the right becomes 3, and waypoint 0
        // on the right becomes 4.
        if (nearestTranIndex != 3)
        {
            this.transform.LookAt(_CarGangedNav.transform);

            Vector3 relativePoint = this.transform.InverseTransformPoint(listWayP[nearestTranIndex].position);
            if (nearestTranIndex < 3 && relativePoint.x < 0.0)
            {
                nearestTranIndex++;
            }
            else if (nearestTranIndex == 4 && relativePoint.x > 0.0)
            {
                nearestTranIndex = 3;
            }
            else if (nearestTranIndex == 0 && relativePoint.x > 0.0)
            {
                nearestTranIndex = 4;
            }
        }

        this.transform.LookAt(listWayP[nearestTranIndex]);

        #region NavMeshAgent

        NavMeshAgent nav = GetComponent<NavMeshAgent>();

        nav.enabled = true;
        nav.destination = listWayP[nearestTranIndex].position;

        bool isBreaked = false;

        float countSec = 0;

        while (!isBreaked)
        {
            countSec += 0.1f;
            if (countSec > 10)
            {
                isBreaked = true;
                break;
            }


            // The waypoints form a chain that ends at 3: 0→1→2→3 and 4→3. Starting from 1, the
            // agent visits 2 and then 3 and stops.
            if (!nav.pathPending && nav.remainingDistance <= nav.stoppingDistance + 0.2f)
            {
                if (nearestTranIndex == 3)
                {
                    isBreaked = true;
                    break;
                }
                else
                {


                    if (nearestTranIndex == 4)
                    {
                        nearestTranIndex = 3;
                    }
                    else
                    {
                        nearestTranIndex++;
                    }

                    nav.destination = listWayP[nearestTranIndex].position;

                }
            }
            yield return new WaitForSeconds(0.1f);

        }
        nav.enabled = false;

        #endregion



        animControll.SetTrigger("Idle");
        this.transform.LookAt(_CarGangedNav.transform);

        animControll.SetTrigger("OpenCar");


        yield return new WaitForSeconds(0.9f);
        yield return new WaitForSeconds(0.4f);
        animControll.SetTrigger("DragFromCar");
        this.transform.LookAt(listWayP[2]);
        driver.DragFronCar();
        yield return new WaitForSeconds(0.6f);
        this.transform.LookAt(_CarGangedNav.transform);
        animControll.SetTrigger("SeatCar");
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(0.7f);

        SwitchCanvasControlCar(true);

        _IsSeatingInCar = false;


    }

    /// <summary>
    /// The car entry path used by SitInCar. It holds the car with heavy drag, brings the player to
    /// seat waypoint 3, opens the door, pulls out any driver, lowers the player into the seat,
    /// parents the player to the drivable car and switches to car controls.
    /// </summary>
    public IEnumerator SeatInCarAnimation2()
    {
        
        isJabbing = true;
        _IsSeatingInCar = true;
        pointForStopCars = _CarGangedForDrive.transform;
        
        animControll.speed = 1;

        DriverScript driver = _CarGangedForDrive.GetComponentInChildren<DriverScript>();

        _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 1000;


        UpButtonNotMoving(true);
        mainCamera.transform.LookAt(this.transform);
        CarScript carS = _CarGangedNav.GetComponentInChildren<CarScript>();

        listWayP = carS.wayPointToSeatCarList;

        float distance = 0;
        float distanceMin = 999999;
        int nearestTranIndex = 3;
        
        for (int i = 0; i<listWayP.GetLength(0); i ++)
        {
            distance = Vector3.Distance(this.transform.position, listWayP[i].position);
            if(distance < distanceMin)
            {
                distanceMin = distance;
                nearestTranIndex = i;
            }
        }

        if(nearestTranIndex != 3)
        {
            this.transform.LookAt(_CarGangedNav.transform);

            Vector3 relativePoint = this.transform.InverseTransformPoint(listWayP[nearestTranIndex].position);
            if (nearestTranIndex < 3 && relativePoint.x < 0.0)
            {
                nearestTranIndex++;
            }
            else if (nearestTranIndex == 4 && relativePoint.x > 0.0)
            {
                nearestTranIndex = 3;
            }
            else if (nearestTranIndex == 0 && relativePoint.x > 0.0)
            {
                nearestTranIndex = 4;
            }
        }


        // Already within 1 unit of the end waypoint: the player is snapped there with no walking.
        if (nearestTranIndex == 3 && distanceMin < 1)
        {
            
            animControll.SetTrigger("Idle");
            this.transform.position = listWayP[nearestTranIndex].position;
        }
        else
        {
            animControll.SetTrigger("Run");
            this.transform.LookAt(listWayP[nearestTranIndex]);

            NavMeshAgent nav = GetComponent<NavMeshAgent>();

            nav.enabled = true;
            nav.destination = listWayP[nearestTranIndex].position;

            bool isBreaked = false;

            float countSec = 0;

            while (!isBreaked)
            {
                countSec += 0.1f;
                // The walk is allowed only about 2 seconds (20 passes of 0.1). After that, the
                // player is moved straight to waypoint 3 so a blocked path cannot stall the entry.
                if (countSec > 2)
                {
                    isBreaked = true;
                    this.transform.position = listWayP[3].position;
                    break;
                }


                if (!nav.pathPending && nav.remainingDistance <= nav.stoppingDistance + 0.2f)
                {
                    if (nearestTranIndex == 3)
                    {
                        isBreaked = true;
                        break;
                    }
                    else
                    {

                        if (nearestTranIndex == 4)
                        {
                            nearestTranIndex = 3;
                        }
                        else
                        {
                            nearestTranIndex++;
                        }

                        nav.destination = listWayP[nearestTranIndex].position;

                    }
                }
                yield return new WaitForSeconds(0.1f);

            }
            nav.enabled = false;
        }

        mainCamera.transform.LookAt(this.transform);

        


        this.transform.LookAt(_CarGangedNav.transform);
        animControll.SetTrigger("OpenCar");

        joystickScript.enabled = false;

        mainCamera.transform.position = GameObject.Find("WaypointTargetObject").transform.position;
        mainCamera.transform.LookAt(this.transform);

        yield return new WaitForSeconds(0.9f);

        // Uses the animated door if the car has an active door script. Otherwise it shows the
        // separate door object, and hides it again when closing.
        DoorOpenCloseScript door = _CarGangedForDrive.GetComponentInChildren<DoorOpenCloseScript>();
        if (door != null && door.isActiveAndEnabled)
        {
            door.OpenDoor();
        }
        else
        {
            _CarGangedForDrive.GetComponent<CarPlayerScript>().door.SetActive(true);
        }
        doorOpen.Play();

        yield return new WaitForSeconds(0.2f);
        bat.SetActive(false);
        pistol.SetActive(false);
        if(machineGun != null)
        {
            rifle.SetActive(false);
            machineGun.SetActive(false);
        }
        briefcase.SetActive(false);

        // With a driver in the car, the player is placed at the car's exit point, plays the
        // drag-out animation while the driver is pulled out, then steps back 0.4 units.
        if (driver != null)
        {
            this.transform.position = carS._PointExitCar.transform.position;
            animControll.SetTrigger("DragFromCar");
            this.transform.position += this.transform.forward * 0.9f;
            this.transform.position += this.transform.right * 0.2f;
            this.transform.LookAt(listWayP[2]);
            _CarGangedForDrive.GetComponentInChildren<DriverScript>().DragFronCar();
            yield return new WaitForSeconds(0.6f);
            carOut.Play();
            this.transform.LookAt(_CarGangedNav.transform);

            yield return new WaitForSeconds(0.2f);

            this.transform.position -= this.transform.forward * 0.4f;
        }

        animControll.SetTrigger("SeatCar");



        // The seat offsets scale with sittingMultyForHieght: a multiplier of 1 lowers the player
        // by 0.35. Turning on isKinematic first stops physics from pushing the player out of the
        // car.
        if (door != null)
        {
            if (driver != null)
            {
                this.transform.position += this.transform.forward * -0.35f * carS.sittingMultyForHieght;
            }

            yield return new WaitForSeconds(0.2f);

            GetComponent<Rigidbody>().isKinematic = true;

            this.transform.position = this.transform.position + new Vector3(0, -0.35f * carS.sittingMultyForHieght, 0);


            if (driver != null)
            {
                this.transform.position = this.transform.position + this.transform.forward * 0.2f;
            }

            yield return new WaitForSeconds(0.2f);
            

            if (driver != null)
                {
                    this.transform.position = this.transform.position + this.transform.forward * -0.2f;
                    this.transform.position = this.transform.position + this.transform.right * -0.4f;
                    this.transform.position = this.transform.position - this.transform.up * 0.1f;
                }
            

            yield return new WaitForSeconds(0.95f);
        }
        else
        {
            GetComponent<Rigidbody>().isKinematic = true;

            this.transform.position = this.transform.position + this.transform.forward * -0.6f;
            this.transform.position = this.transform.position + new Vector3(0, -0.35f * carS.sittingMultyForHieght, 0);
            this.transform.position = this.transform.position + this.transform.right * 0.5f;
            
            yield return new WaitForSeconds(0.95f);
            
        }

        if (door != null)
        {
            door.CloseDoor();
        }
        else
        {
            _CarGangedForDrive.GetComponent<CarPlayerScript>().door.SetActive(false);
        }
        doorClose.Play();
        yield return new WaitForSeconds(0.3f);

        // Marks the parked car as taken and parents the player to the drivable car, so the hidden
        // player travels with it.
        carS._IsBeenGengedBefore = true;
        this.transform.parent = _CarGangedForDrive.transform;

        this.transform.LookAt(listWayP[2]);

        SwitchCanvasControlCar(true);
        _CarGangedForDrive.GetComponent<Rigidbody>().angularDrag = 0.05f;
        _IsSeatingInCar = false;
        isJabbing = false;
        UpButtonNotMoving(false);
        // Switches the background music from the on-foot track to the driving track.
        gameControllerScript._backAction.Stop();
        gameControllerScript._backActionCar.Play();




        _CarGangedForDrive.GetComponent<Rigidbody>().drag /= 1000;


        animControll.SetTrigger("Drive");
        this.transform.position += this.transform.up * 0.1f;
        


    }

    /// <summary>
    /// Tank entry takes 0.5 s with no walking. The player is placed at waypoint 3, plays the climb
    /// animation, and ends parented to the tank at local origin, hidden by SwitchCanvasControlCar.
    /// </summary>
    public IEnumerator SeatInTankAnimation()
    {
        isJabbing = true;
        _IsSeatingInCar = true;
        pointForStopCars = _CarGangedForDrive.transform;
        animControll.speed = 1;
        _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 1000;

        UpButtonNotMoving(true);
        mainCamera.transform.LookAt(this.transform);
        CarScript carS = _CarGangedNav.GetComponentInChildren<CarScript>();

        listWayP = carS.wayPointToSeatCarList;

        int nearestTranIndex = 3;

        animControll.SetTrigger("Idle");
        this.transform.position = listWayP[nearestTranIndex].position;

        mainCamera.transform.LookAt(this.transform);

        this.transform.LookAt(_CarGangedNav.transform);
        animControll.SetTrigger("ClimbTank");

        GetComponent<Rigidbody>().isKinematic = true;

        this.transform.position = this.transform.position + this.transform.forward * -2.75f;
        this.transform.position = this.transform.position + this.transform.up * -0.75f;


        joystickScript.enabled = false;

        mainCamera.transform.position = GameObject.Find("WaypointTargetObject").transform.position;
        mainCamera.transform.LookAt(_CarGangedForDrive.transform);

        yield return new WaitForSeconds(0.5f);
        bat.SetActive(false);
        pistol.SetActive(false);
        if (machineGun != null)
        {
            rifle.SetActive(false);
            machineGun.SetActive(false);
        }
        briefcase.SetActive(false);

        carS._IsBeenGengedBefore = true;
        this.transform.parent = _CarGangedForDrive.transform;
        this.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        this.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        SwitchCanvasControlCar(true);
        _CarGangedForDrive.GetComponent<Rigidbody>().angularDrag = 0.05f;
        _IsSeatingInCar = false;
        isJabbing = false;
        UpButtonNotMoving(false);
        gameControllerScript._backAction.Stop();
        gameControllerScript._backActionCar.Play();




        _CarGangedForDrive.GetComponent<Rigidbody>().drag /= 1000;



    }

    /// <summary>
    /// Leaving a car: brake in stages according to speed, move the parked copy to the car's pose,
    /// swap it back in, and restore on-foot control. Faster cars take more braking steps, up to
    /// about 1.4 seconds.
    /// </summary>
    public IEnumerator SeatOutCarAnimation()
    {
        isJabbing = true;
        _IsSeatingInCar = true;
        this.transform.LookAt(_CarGangedForDrive.transform);
        this.transform.rotation = new Quaternion(this.transform.rotation.x, this.transform.rotation.y, 0.0f, this.transform.rotation.w);
        
        // Fuel driving is off while getting out, so StartDrive and StopDrive treat the car as
        // having no fuel until the end of the exit.
        CarController._CanDriveFuel = false;
        _CarGangedForDrive.GetComponent<CarPlayerScript>().ShowNotVisibleWhileDrive();

        // Braking grows with speed, and each step multiplies the current drag. At speed 20 the
        // drag goes ×5, ×10 and then ×5000 over 1.0 s. Above 50 it takes five steps over 1.4 s.
        if (CarController.CurrentCarSpeed < 5f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else if (CarController.CurrentCarSpeed < 15f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            if (stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else if (CarController.CurrentCarSpeed < 30f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            if(stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 10;
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else if (CarController.CurrentCarSpeed < 50f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 3;
            yield return new WaitForSeconds(0.3f);
            if (stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 10;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 2;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 3;
            yield return new WaitForSeconds(0.3f);
            if (stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 10;
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        

        joystickCarScript.enabled = false;

        // The parked copy takes the drivable car's final pose. For cars, the high-poly mesh is
        // levelled to yaw only so it does not stay tilted.
        _CarGangedNav.transform.position = _CarGangedForDrive.transform.position;
        _CarGangedNav.transform.rotation = _CarGangedForDrive.transform.rotation;
        CarScript carScript = _CarGangedNav.GetComponentInChildren<CarScript>();

        if (!carScript.isTank)
        {
            carScript.highPolyMesh.transform.rotation = Quaternion.Euler(0.0f, carScript.highPolyMesh.transform.eulerAngles.y, 0.0f);
        }

        // The player is detached from the car before being made visible and moved beside it.
        this.transform.parent = parentMainPlayer;

        
        animControll.SetTrigger("ExitCar");

        foreach (SkinnedMeshRenderer item in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            item.enabled = true;
        }


        this.transform.position = this.transform.position - this.transform.up * 0.2f;
        this.transform.position = this.transform.position + this.transform.right * 0.2f;

        this.transform.position = this.transform.position + this.transform.forward * 0.1f;

        
        mainCamera.transform.position = GameObject.Find("WaypointTargetObject").transform.position;
        mainCamera.transform.LookAt(_CarGangedForDrive.transform);
        


        // Movement stays frozen through the door animations. The stick is released only after the
        // player is placed at the exit point.
        UpButtonNotMoving(true);
        yield return new WaitForSeconds(0.4f);

        DoorOpenCloseScript door = _CarGangedForDrive.GetComponentInChildren<DoorOpenCloseScript>();
        if (door != null)
        {
            door.OpenDoor();
        }
        else
        {
            _CarGangedForDrive.GetComponent<CarPlayerScript>().door.SetActive(true);
        }

        doorOpen.Play();

        yield return new WaitForSeconds(1f);
        
        this.transform.position = this.transform.position + this.transform.up * 0.2f;
        this.transform.position = this.transform.position + new Vector3(0, 0.4f, 0);

        animControll.SetTrigger("CloseCar");
        if (door != null)
        {
            yield return new WaitForSeconds(0.35f);
            door.CloseDoor();
        }
        else
        {
            yield return new WaitForSeconds(0.55f);
            _CarGangedForDrive.GetComponent<CarPlayerScript>().door.SetActive(false);
        }

        doorClose.Play();

        yield return new WaitForSeconds(0.75f);
        animControll.SetTrigger("Idle");

        // Back to on-foot controls, which clears _IsCarControll, so SetNavDestnationForPoliceCar
        // below retargets every police car straight away.
        SwitchCanvasControlCar(false);


        _CarGangedNav.GetComponentInChildren<CarScript>()._IsOnRadarShown = true;


        this.transform.position = carScript._PointExitCar.transform.position;
        StartCoroutine(SetNavDestnationForPoliceCar(this.transform));

        // Switches the music back to the on-foot track.
        gameControllerScript._backActionCar.Stop();
        gameControllerScript._backAction.Play();

        if (_IsBriefCaseInHand)
        {
            briefcase.SetActive(true);
        }

        this.transform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        _IsSeatingInCar = false;
        isJabbing = false;
        UpButtonNotMoving(false);

        // Divides the drag by 1000 before the drivable car is hidden and the parked copy is shown
        // in its place.
        _CarGangedForDrive.GetComponent<Rigidbody>().drag /= 1000;
        _CarGangedForDrive.SetActive(false);
        _CarGangedNav.SetActive(true);
        CarController._CanDriveFuel = true;
        // By now both _IsCarControll and _IsSeatingInCar are false, so this reapplies the current
        // weapon's UI instead of returning early, as long as any weapon is owned.
        SetWeaponState(false);



    }

    /// <summary>
    /// Tank exit uses the same speed-based braking as the car exit, then a jump-down animation: 2.5
    /// units forward, 1.65 to the left, turned −90°. On-foot control returns after 0.75 s.
    /// </summary>
    public IEnumerator SeatOutTankAnimation()
    {
        isJabbing = true;
        _IsSeatingInCar = true;
        
        CarController._CanDriveFuel = false;

        if (CarController.CurrentCarSpeed < 5f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else if (CarController.CurrentCarSpeed < 15f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            if (stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else if (CarController.CurrentCarSpeed < 30f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            if (stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 10;
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else if(CarController.CurrentCarSpeed < 50f)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 3;
            yield return new WaitForSeconds(0.3f);
            if (stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 10;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }
        else
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 2;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 3;
            yield return new WaitForSeconds(0.3f);
            if (stopCarAudio != null)
            {
                stopCarAudio.Play();
            }
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5;
            yield return new WaitForSeconds(0.3f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 10;
            yield return new WaitForSeconds(0.5f);
            _CarGangedForDrive.GetComponent<Rigidbody>().drag *= 5000;
        }



        joystickCarScript.enabled = false;

        _CarGangedNav.transform.position = _CarGangedForDrive.transform.position;
        _CarGangedNav.transform.rotation = _CarGangedForDrive.transform.rotation;
        CarScript carScript = _CarGangedNav.GetComponentInChildren<CarScript>();

        if (!carScript.isTank)
        {
            carScript.highPolyMesh.transform.rotation = Quaternion.Euler(0.0f, carScript.highPolyMesh.transform.eulerAngles.y, 0.0f);
        }
        
        this.transform.parent = parentMainPlayer;


        animControll.SetTrigger("JumpDown");

        foreach (SkinnedMeshRenderer item in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            item.enabled = true;
        }
        this.transform.position += this.transform.up * 0.3f;

        this.transform.position += this.transform.forward * 2.5f;
        this.transform.position -= this.transform.right * 1.65f;
        this.transform.Rotate(new Vector3(0, -90f, 0));


        mainCamera.transform.position = GameObject.Find("WaypointTargetObject").transform.position;
        mainCamera.transform.LookAt(_CarGangedForDrive.transform);
        




        UpButtonNotMoving(true);

        yield return new WaitForSeconds(0.75f);
        animControll.SetTrigger("Idle");
        SwitchCanvasControlCar(false);

        _CarGangedNav.GetComponentInChildren<CarScript>()._IsOnRadarShown = true;

        this.transform.position = _CarGangedNav.GetComponentInChildren<CarScript>()._PointExitCar.transform.position;
        StartCoroutine(SetNavDestnationForPoliceCar(this.transform));

        gameControllerScript._backActionCar.Stop();
        gameControllerScript._backAction.Play();

        if (_IsBriefCaseInHand)
        {
            briefcase.SetActive(true);
        }

        _IsSeatingInCar = false;
        isJabbing = false;
        UpButtonNotMoving(false);

        _CarGangedForDrive.GetComponent<Rigidbody>().drag /= 1000;
        _CarGangedForDrive.SetActive(false);
        _CarGangedNav.SetActive(true);
        CarController._CanDriveFuel = true;
        SetWeaponState(false);



    }

    /// <summary>
    /// Applies the weapon in _WeaponState to icons, models, sticks, pads, reticle and animation.
    /// With true, it first moves to the next owned weapon. It does nothing while in or entering a
    /// car, or when no weapon is owned.
    /// </summary>
    public void SetWeaponState(bool needIterate)
    {
        if(_IsCarControll || _IsSeatingInCar || (!_IsGotBat && !_IsGotPistol && !_IsGotRifle && !_IsGotMachinGan))
        {
            return;
        }

        // Skips weapons that are not owned by moving forward in one pass. With only a pistol and a
        // rifle, 0 → 1 → 2 (stop). From 3, the next step is 4 → 0 because there is no machine gun.
        // Past 4 it wraps to 0, the bare hand.
        if (needIterate)
        {
            _WeaponState++;
            if (_WeaponState > 4) _WeaponState = 0;
            if (_WeaponState == 1 && !_IsGotBat) _WeaponState = 2;
            if (_WeaponState == 2 && !_IsGotPistol) _WeaponState = 3;
            if (_WeaponState == 3 && !_IsGotRifle) _WeaponState = 4;
            if (_WeaponState == 4 && !_IsGotMachinGan) _WeaponState = 0;
        }

        

        if (_WeaponState == 1)
        {
            animControll.SetTrigger("Idle");
            iconPistol.SetActive(false);
            iconRifle.SetActive(false);
            iconMachinGun.SetActive(false);
            iconHand.SetActive(false);
            iconBat.SetActive(true);
            pistol.SetActive(false);
            if(machineGun != null)
            {
                machineGun.SetActive(false);
                rifle.SetActive(false);
            }
            bat.SetActive(true);
            iconShoot.SetActive(true);
            iconCar.SetActive(true);
            iconStrike.SetActive(false);
            if (iconKick != null)
            {
                iconKick.SetActive(false);
            }

            joystickShootScript.enabled = false;
            touchPadShootScript.SetActive(false);
            touchPadStrikeScript.SetActive(true);

            joystickScript.enabled = false;
            joystickScript.enabled = true;
            pistolAim.SetActive(false);
            bulletText.enabled = false;
            radarCarCamera.SetActive(true);
        }
        
        else if (_WeaponState == 2)
        {
            animControll.SetTrigger("Idle");
            iconPistol.SetActive(true);
            iconRifle.SetActive(false);
            iconMachinGun.SetActive(false);
            iconHand.SetActive(false);
            iconBat.SetActive(false);
            iconShoot.SetActive(true);
            iconCar.SetActive(true);
            iconStrike.SetActive(false);
            if (iconKick != null)
            {
                iconKick.SetActive(false);
            }
            pistol.SetActive(true);
            if (machineGun != null)
            {
                machineGun.SetActive(false);
                rifle.SetActive(false);
            }
            
            bat.SetActive(false);
            
            joystickScript.enabled = false;
            joystickShootScript.enabled = true;
            touchPadShootScript.SetActive(true);
            touchPadStrikeScript.SetActive(false);
            pistolAim.SetActive(true);
            bulletText.enabled = true;

            bulletText.text = currentBullets.ToString();

            radarCarCamera.SetActive(true);
        }
        else if (_WeaponState == 3)
        {
            iconRifle.SetActive(true);
            iconMachinGun.SetActive(false);
            iconPistol.SetActive(false);
            iconHand.SetActive(false);
            iconBat.SetActive(false);
            iconShoot.SetActive(true);
            iconCar.SetActive(true);
            iconStrike.SetActive(false);
            if (iconKick != null)
            {
                iconKick.SetActive(false);
            }
            if (rifle != null)
            {
                rifle.SetActive(true);
            }
            
            if (machineGun != null)
            {
                machineGun.SetActive(false);
            }
            
            pistol.SetActive(false);

            bat.SetActive(false);
            
            joystickScript.enabled = false;
            joystickShootScript.enabled = false;
            joystickShootScript.enabled = true;
            touchPadShootScript.SetActive(true);
            touchPadStrikeScript.SetActive(false);
            pistolAim.SetActive(true);
            bulletText.enabled = true;
            bulletText.text = currentBulletsRifle.ToString();
            radarCarCamera.SetActive(true);

            animControll.SetTrigger("IdleRifle");
        }
        else if (_WeaponState == 4)
        {
            iconRifle.SetActive(false);
            iconMachinGun.SetActive(true);
            iconPistol.SetActive(false);
            iconHand.SetActive(false);
            iconBat.SetActive(false);
            iconShoot.SetActive(true);
            iconCar.SetActive(false);
            iconStrike.SetActive(false);
            if (iconKick != null)
            {
                iconKick.SetActive(false);
            }
            if(rifle != null)
            {
                rifle.SetActive(false);
            }
            
            machineGun.SetActive(true);
            pistol.SetActive(false);

            bat.SetActive(false);
            
            joystickScript.enabled = false;
            joystickShootScript.enabled = false;
            joystickShootScript.enabled = true;
            touchPadShootScript.SetActive(true);
            touchPadStrikeScript.SetActive(false);
            pistolAim.SetActive(true);
            bulletText.enabled = true;
            bulletText.text = currentBulletsMachineGan.ToString();
            radarCarCamera.SetActive(true);

            animControll.SetTrigger("IdleRifle");
        }
        else
        {
            animControll.SetTrigger("Idle");
            iconPistol.SetActive(false);
            iconRifle.SetActive(false);
            iconMachinGun.SetActive(false);
            iconBat.SetActive(false);
            iconHand.SetActive(true);
            pistol.SetActive(false);
            if(machineGun != null)
            {
                machineGun.SetActive(false);
                rifle.SetActive(false);
            }

            bat.SetActive(false);

            iconShoot.SetActive(false);
            iconCar.SetActive(true);
            iconStrike.SetActive(true);
            if (iconKick != null)
            {
                iconKick.SetActive(true);
            }

            joystickShootScript.enabled = false;
            touchPadShootScript.SetActive(false);
            touchPadStrikeScript.SetActive(true);

            joystickScript.enabled = true;
            pistolAim.SetActive(false);
            bulletText.enabled = false;
            radarCarCamera.SetActive(true);

            _WeaponState = 0;
        }

        


    }

    /// <summary>
    /// Fire button for bat, pistol and rifle. The bat swings, and a firearm with ammo shoots. A
    /// firearm without ammo clicks empty and resets the shooting stick. The machine gun has its own
    /// handler.
    /// </summary>
    public void ShootPistol()
    {

        if (isJabbing || _WeaponState == 4 || _IsJabStrikeShootNow)
        {
            return;
        }

        UpButtonNotMoving(true);

        if (_WeaponState == 1) //jab strike
        {
            UpButtonNotMoving(true);
            StartCoroutine(StartBatStrike());
        }
        else if (_WeaponState >= 2) //shoot
        {
            if (_WeaponState == 2 && currentBullets > 0)
            {
                StartCoroutine(Shoot());
            }
            else if (_WeaponState == 3 && currentBulletsRifle > 0)
            {
                StartCoroutine(Shoot());
            }
            else
            {
                joystickShootScript.activated = false;
                joystickShootScript.activated = true;

                shootEmptyAudio.Play();

            }
        }
    }

    /// <summary>
    /// Machine-gun handler, used only in state 4. When the gun is empty, the click does not restart
    /// while it is still playing, because the handler can fire repeatedly.
    /// </summary>
    public void ShootMachineGun()
    {
        if (isJabbing || _WeaponState != 4 || _IsJabStrikeShootNow)
        {
            return;
        }

        if (_IsJabStrikeShootNow)
        {
            return;
        }


        UpButtonNotMoving(true);

        if (currentBulletsMachineGan > 0)
        {
            StartCoroutine(Shoot());
        }
        else
        {
            joystickShootScript.activated = false;
            joystickShootScript.activated = true;
            if (!shootEmptyAudio.isPlaying)
            {
                shootEmptyAudio.Play();
            }
        }
    }

    /// <summary>
    /// Clears the target list, shows the bullet object for 0.05 s, then picks the nearest
    /// AimDistance the list holds and moves the reticle onto it. With no entries, the distance
    /// stays at its default and the reticle keeps its last position.
    /// </summary>
    public IEnumerator FindAimForShoot()
    {

        AimCoordinateList.Clear();
        _IsFindingAimForShoot = true;
        bullet.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        bullet.SetActive(false);
        _IsFindingAimForShoot = false;

        float minDist = 1000000;
        float upperCoef = -1.5f;

        AimCoordinate = new AimDistance();

        foreach (AimDistance aim in AimCoordinateList)
        {
            if(aim.distance < minDist)
            {
                minDist = aim.distance;
                AimCoordinate = aim;
            }
        }

        // The aim point is raised or lowered by distance: under 5 by +1.25, under 15 by +0.5,
        // under 25 by −0.25, under 35 by −0.75, and otherwise −1.5, the default.
        if(AimCoordinate.distance > 0)
        {
            if(AimCoordinate.distance < 5.0f) upperCoef = 1.25f;
            else if(AimCoordinate.distance < 15.0f) upperCoef = 0.5f;
            else if(AimCoordinate.distance < 25.0f) upperCoef = -0.25f;
            else if(AimCoordinate.distance < 35.0f) upperCoef = -0.75f;

            Vector2 ViewportPosition = mainCamera.WorldToViewportPoint(AimCoordinate.position3d + new Vector3(0, upperCoef, 0));

            // Converts the viewport position to a position on a canvas centred at zero. For
            // example, viewport (0.75, 0.5) on an 800×600 canvas gives (200, 0).
            AimCoordinateFixed = new Vector2(ViewportPosition.x * gameCanvas.sizeDelta.x - gameCanvas.sizeDelta.x * 0.5f, ViewportPosition.y * gameCanvas.sizeDelta.y - gameCanvas.sizeDelta.y * 0.5f);


        }

        pistolAim.GetComponent<RectTransform>().anchoredPosition = AimCoordinateFixed;
    }

    /// <summary>
    /// One shot: uses a round, flashes a randomly rotated and scaled muzzle for 0.05 s and shows
    /// the bullet. Pistol and rifle then lock for about 1.15 s in total, and the machine gun for
    /// about 0.15 s before it aims again.
    /// </summary>
    public IEnumerator Shoot()
    {
        isJabbing = true;
        _IsJabStrikeShootNow = true;

        joystickShootScript.tmSpeed = 0;

        

        if (_WeaponState == 2)
        {
            currentBullets--;
            animControll.SetTrigger("Shoot");
            pistolMuzzle.SetActive(true);
            pistolMuzzle.transform.Rotate(Vector3.forward * Random.Range(0.0f, 360.0f));
            pistolMuzzle.transform.localScale = new Vector3(Random.Range(1.1f, 1.7f), Random.Range(1.1f, 1.7f), 1.0f);
            shootAudio.Play();
        }
        else if (_WeaponState == 3)
        {
            currentBulletsRifle--;
            animControll.SetTrigger("ShootRifle");
            rifleMuzzle.SetActive(true);
            rifleMuzzle.transform.Rotate(Vector3.forward * Random.Range(0.0f, 360.0f));
            rifleMuzzle.transform.localScale = new Vector3(Random.Range(1.6f, 2.4f), Random.Range(1.6f, 2.4f), 1.5f);
            shootRifleAudio.Play();
        }
        else if(_WeaponState == 4)
        {
            currentBulletsMachineGan--;
            animControll.SetTrigger("ShootRifle");
            machineGunMuzzle.SetActive(true);
            machineGunMuzzle.transform.Rotate(Vector3.forward * Random.Range(0.0f, 360.0f));
            machineGunMuzzle.transform.localScale = new Vector3(Random.Range(0.2f, 0.6f), Random.Range(0.2f, 0.6f), 0.15f);
            shootRifleAudio.Play();
        }

        bullet.SetActive(true);
        // The zombie level also spawns a separate bullet object at the muzzle position.
        if (GameControllerScript._IsZombieGame)
        {
            Instantiate(zombieBullet, bulletPosition.transform.position, bulletPosition.transform.rotation);
        }

        yield return new WaitForSeconds(0.05f);

        if (_WeaponState == 2)
        {
            pistolMuzzle.SetActive(false);
        }
        else if (_WeaponState == 3)
        {
            rifleMuzzle.SetActive(false);
        }
        else if (_WeaponState == 4)
        {
            machineGunMuzzle.SetActive(false);
        }

        if (_WeaponState == 4)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return new WaitForSeconds(0.55f);
        }

        bullet.SetActive(false);

        if (_WeaponState != 4)
        {
            yield return new WaitForSeconds(0.3f);
        }

        _IsJabStrikeShootNow = false;
        joystickScript.tmSpeed = tmSpeedCurrent;

        // Counters are clamped at zero so a shot fired at zero rounds cannot leave a negative
        // count.
        if (currentBullets < 0) currentBullets = 0;
        if (currentBulletsRifle < 0) currentBulletsRifle = 0;
        if (currentBulletsMachineGan < 0) currentBulletsMachineGan = 0;

        if (_WeaponState == 2)
        {
            bulletText.text = currentBullets.ToString();
        }
        else if (_WeaponState == 3)
        {
            bulletText.text = currentBulletsRifle.ToString();
        }
        else if (_WeaponState == 4)
        {
            bulletText.text = currentBulletsMachineGan.ToString();
        }

        // The machine gun searches for a new target after each shot, so continuous fire keeps
        // following the nearest target.
        if (_WeaponState == 4)
        {
            StartCoroutine(FindAimForShoot());
        }

        isJabbing = false;
        
        isWalk = false;
        isRun = false;

        // The stick is released after 0.25 s, unless another action or a hit has started in the
        // meantime.
        yield return new WaitForSeconds(0.25f);
        if (!isJabbing && !isByDamage)
        {
            UpButtonNotMoving(false);
        }
    }

    /// <summary>
    /// Stops the first alarm, starts the second and sends the first extra police car into the
    /// shooting zone.
    /// </summary>
    public IEnumerator LaunchPoliceCarsFirstAdditional()
    {
        alarmAudio.Stop();
        alarm1Audio.Play();
        policeCarFirstAdditional.SetActive(true);
        policeCarFirstAdditional.GetComponent<CarScript>().isInShootingZone = true;
        yield return new WaitForSeconds(1.0f);
    }

    public void ReturnPoliceCarsFirstAdditional()
    {
        alarmAudio.Stop();
        policeCarFirstAdditional.SetActive(false);
    }

    /// <summary>
    /// Activates each inactive extra police car in turn, 7 s apart: with three cars, at 0, 7 and 14
    /// s. Cars that are already active are skipped with no wait.
    /// </summary>
    public IEnumerator LaunchPoliceCarsAdditional()
    {
        alarmAudio.Stop();
        alarm1Audio.Play();
        PoliceWalkScript._IsPoliceLaunchedFromCar = false;
        foreach (GameObject policeCar in policeCarAdditional)
        {
            if (!policeCar.activeSelf)
            {
                policeCar.SetActive(true);
                policeCar.GetComponent<CarScript>().isInShootingZone = true;
                yield return new WaitForSeconds(7.0f);
            }
        }
    }

    /// <summary>
    /// Pedal pressed. Forward drag falls as speed rises, so the car keeps accelerating: under 3 it
    /// is 0.1, under 8 0.01, and so on, for example 0.0001 at speed 20. Reverse uses drag 1, or 5
    /// without fuel. A tank always uses 0.1.
    /// </summary>
    public void StartDrive(bool isFront)
    {
        if (_IsSeatingInCar)
        {
            return;
        }

        CarController._IsFrontDrive = isFront;

        if (isFront)
        {
            if (CarPlayerScript.isInTankNow)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.1f;
            }
            else if (CarController.CurrentCarSpeed < 3f)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.1f;
            }
            else if (CarController.CurrentCarSpeed < 8f)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.01f;
            }
            else if (CarController.CurrentCarSpeed < 15f)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.001f;
            }
            else if (CarController.CurrentCarSpeed < 25f)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.0001f;
            }
            else if (CarController.CurrentCarSpeed < 40f)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.000001f;
            }
            else
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.0000001f;
            }

        }
        else
        {
            if (CarPlayerScript.isInTankNow)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.1f;
            }
            else if (CarController._CanDriveFuel)
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 1f;
            }
            else
            {
                _CarGangedForDrive.GetComponent<Rigidbody>().drag = 5f;
            }


        }



    }

    /// <summary>
    /// Pedal released: the drag is 0.2 with fuel, 5 without, and 1 for a tank, so the car coasts to
    /// a stop.
    /// </summary>
    public void StopDrive()
    {
        if (_IsSeatingInCar)
        {
            return;
        }

        if (CarPlayerScript.isInTankNow)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag = 1f;
        }
        else if (CarController._CanDriveFuel)
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag = 0.2f;
        }
        else
        {
            _CarGangedForDrive.GetComponent<Rigidbody>().drag = 5f;
        }
    }

    public void StopAllAudio()
    {
        alarmAudio.Stop();
        alarm1Audio.Stop();
    }
    
    /// <summary>
    /// Colours the first _CurrentStar star images yellow and the rest grey, in hierarchy order. For
    /// example, 3 with five images gives three yellow and two grey. At 0 the whole row is hidden.
    /// </summary>
    public void SetStars()
    {
        if(_CurrentStar == 0)
        {
            stars.SetActive(false);
        }
        else
        {
            stars.SetActive(true);
            Image[] starsImage = stars.GetComponentsInChildren<Image>();
            for (int i = 0; i < starsImage.GetLength(0); i++)
            {
                if (i < _CurrentStar)
                {
                    starsImage[i].color = Color.yellow;
                }
                else
                {
                    starsImage[i].color = Color.gray;
                }
            }
        }
        
    }


    /// <summary>
    /// Picks the nearest active walker within 3 units, excluding distance 0 and states 6 and 7, and
    /// sets fight stance if any qualify. If the chosen walker's state is below 5, the player turns
    /// to face it.
    /// </summary>
    private bool CheckNearByWalkingPersons()
    {
            exists = false;
            _personForFight = null;
            distPersonForFight = 10;
            foreach (WalkinPersonScript personNear in WalkinPersonScript._listPersonActive)
            {
                if (personNear.CurrentState != 6 && personNear.CurrentState != 7  && personNear.distance < 3 && personNear.distance > 0)
                {
                    exists = true;
                    if (personNear.distance < distPersonForFight)
                    {
                        distPersonForFight = personNear.distance;
                        _personForFight = personNear;
                    }
                }
            }

            isReadyFight = exists;
            if(_personForFight != null && _personForFight.CurrentState < 5)
            {
                float prevAngle = this.transform.rotation.y;
                this.transform.LookAt(_personForFight.transform.position + new Vector3(0.0f, this.transform.position.y - _personForFight.transform.position.y, 0.0f));
                joystickScript.tmAdditionnalRotation += prevAngle - this.transform.rotation.y;
            }

            return exists;
    }
    
    /// <summary>
    /// Ignored after death. The stance trigger is not fired again while the animator is already in
    /// ReadyFight or the player is busy or hurt. Turning while moving is switched off so the stick
    /// steps instead of spinning the player.
    /// </summary>
    public void SetReadyFight()
    {
        if (currentHealth < 0)
        {
            return;
        }

        if (!isByDamage && !isJabbing)
        {
            if (!animControll.GetCurrentAnimatorStateInfo(0).IsName("ReadyFight"))
            {
                animControll.SetTrigger("ReadyFight");
            }
        }
        isReadyFight = true;
        joystickScript.isTurnAndMove = false;

    }

    /// <summary>
    /// Plays the surround warning and blocks repeats for 20 s, then clears the surround flag so the
    /// police must set it again.
    /// </summary>
    public IEnumerator PoliceSuroundVoice()
    {

        isPoliceSuroundVoicePlaing = true;
        policeSuroundAudio.Play();
        yield return new WaitForSeconds(20f);
        isPoliceSuroundVoicePlaing = false;
        _IsPoliceSuround = false;

    }



    /// <summary>
    /// Death: the player leaves any car, plays the death animation, the saved game file is deleted
    /// and the game controller is told the game is over. Then the camera may orbit the killer, the
    /// game-over panel shows, and scene 0 reloads about 13 s later, or 16.5 s when a killer is
    /// known.
    /// </summary>
    private IEnumerator TakeDead(Transform transformDamage)
    {
        isReadyFight = false;
        joystickScript.isTurnAndMove = true;

        _IsDead = true;
        radarCarCamera.SetActive(false);
        joystickScript.gameObject.transform.parent.gameObject.SetActive(false);
        pistol.SetActive(false);
        if(machineGun != null)
        {
            machineGun.SetActive(false);
            rifle.SetActive(false);
        }
        bat.SetActive(false);
        if (_IsCarControll)
        {
            _CarGangedNav.transform.position = _CarGangedForDrive.transform.position;
            _CarGangedNav.transform.rotation = _CarGangedForDrive.transform.rotation;
            // Out of the drive car before it goes off, or the player, and this coroutine, go off with it.
            this.transform.parent = parentMainPlayer;
            _CarGangedForDrive.SetActive(false);
            _CarGangedNav.SetActive(true);
            this.transform.position = _CarGangedNav.GetComponentInChildren<CarScript>()._PointExitCar.transform.position;
        }

        animControll.SetTrigger("Dead");
        GetComponent<Rigidbody>().isKinematic = true;
        this.transform.position = this.transform.position + new Vector3(0, 0.1f, 0);

        isHelicopterInAir = false;

        // File.Delete raises no error when the file does not exist, so dying with no save is
        // harmless.
        File.Delete(Application.persistentDataPath + "/savedGamesgta1.gd");

        GameControllerScript.SetGameOver(true);

        yield return new WaitForSeconds(6.5f);

        if (transformDamage != null)
        {
            mainCamera.transform.LookAt(transformDamage);
            yield return new WaitForSeconds(1.5f);
            mainCamera.transform.position += new Vector3(-1, 0, 0);
            mainCamera.transform.LookAt(transformDamage);
            yield return new WaitForSeconds(1.0f);
            mainCamera.transform.position += new Vector3(-1, 1, 0);
            mainCamera.transform.LookAt(transformDamage);
            yield return new WaitForSeconds(1.0f);
            mainCamera.transform.position += new Vector3(-1, 0, 1);
            mainCamera.transform.LookAt(transformDamage);
        }

        yield return new WaitForSeconds(1.0f);
        canvasGameOver.SetActive(true);

        yield return new WaitForSeconds(5.5f);
        // The static flags are cleared just before the reload, because static fields survive
        // LoadScene.
        _IsDead = false;
        isReadyFight = false;
        joystickScript.isTurnAndMove = true;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Each helicopter round costs 25 health. On foot it also plays blood and a 0.7 s hit lock. In
    /// a car only health changes.
    /// </summary>
    public IEnumerator TakeBulletFromHelicopter(Transform transformHelicopter)
    {
        if (!_IsCarControll)
        {
            joystickScript.activated = false;
            isByDamage = true;
            bloodParticleSystem.Play();
            yield return new WaitForSeconds(0.1f);

            strikeAudio.Play();
            currentHealth -= 25;
            healthSlider.value = currentHealth / 100.0f;
            if (currentHealth < 0)
            {
                StartCoroutine(TakeDead(transformHelicopter));
            }
            else
            {
                yield return new WaitForSeconds(0.6f);
                isByDamage = false;
            }
            joystickScript.activated = true;
        }
        else
        {
            strikeAudio.Play();
            currentHealth -= 25;
            healthSlider.value = currentHealth / 100.0f;
            if (currentHealth < 0)
            {
                StartCoroutine(TakeDead(transformHelicopter));
            }
        }

        


    }

    /// <summary>
    /// Turns all three sticks on or off together.
    /// </summary>
    public void SwitchJoystick(bool switchValue)
    {
        joystickCarScript.activated = switchValue;
        joystickScript.activated = switchValue;
        joystickShootScript.activated = switchValue;
    }

    /// <summary>
    /// Shows the hint for 12 s. If SwitchOffTextImageMessageHelp already hid it, the flag is false
    /// and the timer leaves the panel alone.
    /// </summary>
    public IEnumerator ShowTextImageMessageHelp(string message)
    {
        isTextImageMessageHelpShowen = true;

        textImageMessageHelp.SetActive(true);
        textImageMessageHelp.GetComponentInChildren<Text>().text = message;

        yield return new WaitForSeconds(12.0f);

        if (isTextImageMessageHelpShowen)
        {
            textImageMessageHelp.SetActive(false);
            textImageMessageHelp.GetComponentInChildren<Text>().text = string.Empty;
            isTextImageMessageHelpShowen = false;
        }

        yield return null;
    }

    public void SwitchOffTextImageMessageHelp()
    {
        if (isTextImageMessageHelpShowen)
        {
            textImageMessageHelp.SetActive(false);
            textImageMessageHelp.GetComponentInChildren<Text>().text = string.Empty;
            isTextImageMessageHelpShowen = false;
        }
    }

    /// <summary>
    /// Holds the player at a third of the speed cap for 0.5 s, restores it, and clears the flag
    /// after another 0.5 s.
    /// </summary>
    public IEnumerator StartTightToRun()
    {
        if(_IsTightToRun)
        {
            joystickScript.tmSpeed = tmSpeedCurrent / 3.0f;
            yield return new WaitForSeconds(0.5f);
            joystickScript.tmSpeed = tmSpeedCurrent;
            yield return new WaitForSeconds(0.5f);
            _IsTightToRun = false;
        }
        else
        {
            yield return null;
        }
    }

    public void UpButtonNotMoving(bool needNotMove)
    {
        isNotMovingButtonPressed = needNotMove;
        if (needNotMove)
        {
            joystickScript.axisX.directTransform = playerFakeTransform;
            joystickScript.axisY.directTransform = playerFakeTransform;
        }
        else
        {
            joystickScript.axisX.directTransform = this.transform;
            joystickScript.axisY.directTransform = this.transform;
            playerFakeTransform.rotation = this.transform.rotation;
        }
    }

    /// <summary>
    /// Leaves fight stance and unfreezes movement so running works again.
    /// </summary>
    public void ClickRunButton()
    {
        isReadyFight = false;
        joystickScript.isTurnAndMove = true;
        UpButtonNotMoving(false);
    }

    /// <summary>
    /// While still running 0.05 s after touching a walker, the run-punch animation plays. The
    /// movement flags are then cleared so the next stick event starts a fresh run or walk.
    /// </summary>
    public IEnumerator PunchAwayPeople()
    {
        isRunPunching = true;
        yield return new WaitForSeconds(0.05f);
        if(isRun && !isJabbing)
        {
            animControll.SetTrigger("RunPunch");
            yield return new WaitForSeconds(0.15f);
            isWalk = false;
            isRun = false;
        }
        yield return null;
        isRunPunching = false;
    }


    //App Odeal listeners-------------------------------------------------------------------------------------------------------------------------------------

    public void onInterstitialLoaded()
    {
    }

    public void onInterstitialFailedToLoad()
    {
    }

    /// <summary>
    /// The game controller switches to its menu state while any ad is on screen, and back to the
    /// game state when the ad closes or finishes. The other ad callbacks below follow the same
    /// pattern.
    /// </summary>
    public void onInterstitialShown()
    {
        gameControllerScript.SwitchToMenuMain();
    }

    public void onInterstitialClosed()
    {
        gameControllerScript.SwitchToGameMain();
    }

    public void onInterstitialClicked()
    {
    }

    // Called when skippable ad is loaded
    public void onSkippableVideoLoaded()
    {
    }

    // Called when skippable ad is failed to load
    public void onSkippableVideoFailedToLoad()
    {
    }

    // Called when skippable ad is shown
    public void onSkippableVideoShown()
    {
        gameControllerScript.SwitchToMenuMain();
    }

    // Called when skippable ad is finished
    public void onSkippableVideoFinished()
    {
        gameControllerScript.SwitchToGameMain();
    }

    // Called when skippable ad is closed
    public void onSkippableVideoClosed()
    {
        gameControllerScript.SwitchToGameMain();
    }

    // Rewarded video

    // Called when rewarded video is loaded
    public void onRewardedVideoLoaded()
    {
    }

    // Called when rewarded video is failed to load
    public void onRewardedVideoFailedToLoad()
    {
    }

    // Called when rewarded video is shown
    public void onRewardedVideoShown()
    {
        gameControllerScript.SwitchToMenuMain();
    }



    // Called when rewarded video is closed
    public void onRewardedVideoClosed()
    {
        gameControllerScript.SwitchToGameMain();
    }

    // Called when rewarded video is finished and user should be rewarded
    public void onRewardedVideoFinished(int amount, string name)
    {
        gameControllerScript.SwitchToGameMain();
    }

    // NonSkippable video

    // Called when non-skippable ad is loaded
    public void onNonSkippableVideoLoaded()
    {
    }

    // Called when non-skippable ad is failed to load
    public void onNonSkippableVideoFailedToLoad()
    {
    }

    // Called when non-skippable ad is shown
    public void onNonSkippableVideoShown()
    {
        gameControllerScript.SwitchToMenuMain();
    }

    // Called when non-skippable ad is closed
    public void onNonSkippableVideoClosed()
    {
        gameControllerScript.SwitchToGameMain();
    }

    // Called when non-skippable ad is finished
    public void onNonSkippableVideoFinished()
    {
        gameControllerScript.SwitchToGameMain();
    }

    /// <summary>
    /// Fires the tank's shell unless the player is busy, hurt or getting into a vehicle. TankBullet
    /// is set by SitInCar when a tank is entered.
    /// </summary>
    public void TankFire()
    {
        if (!isJabbing && !isByDamage && !_IsSeatingInCar)
        {
            TankBullet.Fire();
        }
    }
}
