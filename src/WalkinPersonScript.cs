/*
 * Drives a pedestrian on a NavMeshAgent. The pedestrian walks waypoint lines, talks on the phone,
 * watches the player, fights, shoots, stabs, flees, dies and later stands up again. Every 0.15 s,
 * while CurrentState is below 5, Update measures the distance to the "MainPlayer" object and picks
 * a new integer state, depending on whether the person can fight or carries a pistol or knife.
 * SetCurrentAnimation turns that state into animator triggers, agent destinations and speeds.
 * Trigger callbacks and coroutines move the person through hit, stumble, death and revival states
 * and raise the wanted level in PlayerScript. Static fields such as needRun and _listPersonActive
 * are shared by all pedestrians, so one crime can make every pedestrian react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class WalkinPersonScript : MonoBehaviour
{

    [HideInInspector]
    public int _ID;
    /// <summary>
    /// Shared by all pedestrians and incremented once per SetDead. At 3 it raises
    /// PlayerScript._CurrentStar to 2 and resets, but only while the star is at most 2; otherwise
    /// it keeps counting.
    /// </summary>
    public static int _CountStrikedByHandMan = 0;
    private Animator anim;
    private NavMeshAgent nav;
    /// <summary>
    /// Assigned from the object named "MainPlayer". Every distance, look-at and chase target in
    /// this class is measured against it.
    /// </summary>
    private Transform destinationPlayer;
    /// <summary>
    /// Behaviour state. 0 idle facing the player, 1 walking the waypoints, 2 running, 3 ready to
    /// fight or aim, 4 talking on the phone, 5 attack in progress, 6 dying, 7 lying dead, 8 hit or
    /// stumble reaction, 777 standing up. Update only re-decides below 5, and SetCurrentAnimation
    /// has no branch for 5, 8 or 777.
    /// </summary>
    public int CurrentState;
    private SphereCollider jabSphereCollider;
    private BoxCollider bodyBoxCollider;
    private ParticleSystem bloodParticleSystem;
    /// <summary>
    /// Road line objects indexed by currentLine. When the person moves on to another road, that
    /// entry is overwritten with the new line, so the slot tracks where the person is rather than
    /// holding a fixed list.
    /// </summary>
    public GameObject[] lineList;
    /// <summary>
    /// Waypoints of the current line. Start fills it with GetComponentsInChildren, which also
    /// returns the line object's own transform at index 0. Line switches fill it from
    /// RoadLineScript.pointList instead.
    /// </summary>
    private Transform[] points;
    /// <summary>
    /// Only tested for null here, as a gate that must pass before fleeing or drawing a weapon.
    /// </summary>
    public Transform[] pointsForEscape;
    public int currentPoint;
    public int currentLine;
    public RoadLineScript currentNextLine;

    /// <summary>
    /// Copied into startHealth in Start and restored on revival. A value below -200 marks a gun or
    /// shell death, which makes revival wait until the player is much farther away.
    /// </summary>
    public int currentHealth = 100;

    public bool canFight = true;

    public bool isPoliceMan;
    [HideInInspector]
    public int _ZoneNumber;
    [HideInInspector]
    public bool isInShootingZone;

    public GameObject moneyPack;


    private AudioSource strikeAudio;
    private AudioSource painAudio;
    private AudioSource pain2Audio;
    private AudioSource insultAudio;
    private AudioSource helpAudio;
    private AudioSource shootAudio;
    private AudioSource notMoveAudio;

    /// <summary>
    /// For unarmed people this means fleeing to an escape point. For armed people it is set when
    /// they draw a weapon, and state 2 then chases the player instead.
    /// </summary>
    public bool _IsRunAway;

    public GameObject highPolyMesh;
    public GameObject lowPolyMesh;
    public bool isNowLowPoly;

    public bool isMale = true;

    /// <summary>
    /// Inspector speed of the agent, read in Start. Walking uses it directly and running uses three
    /// times it, except for phone talkers, who run at a fixed 6.
    /// </summary>
    private float speedCurrent;

    public GameObject knife;
    public GameObject pistol;
    public GameObject bullet;
    public GameObject bulletPosition;
    public int bulletsMagCount;
    public GameObject bulletMag;
    public GameObject pistolForTake;

    public GameObject batForTake;
    private bool isWallBeforeBullet;

    public bool isHaveBite;
    public bool isHavePistol;
    public bool isPistolReady;
    public bool isHaveKnife;

    public bool isWaitingBeforeMove;

    public bool isReadyShoot;

    public bool isReadyKnife;

    public bool isTalking;

    private Rigidbody rigid;

    private float time;
    private float time1;

    public float distance;

    /// <summary>
    /// x + z of the player's position, saved at the previous 0.15 s sample. It differs from
    /// mainPlayerCurrentPosition only when that sum changed, which acts as a cheap test that the
    /// player moved before the person turns to face them.
    /// </summary>
    private float mainPlayerLastPosition;
    private float mainPlayerCurrentPosition;

    private RaycastHit hitInfo;


    /// <summary>
    /// The entry this person last added to PlayerScript.AimCoordinateList. Update compares its
    /// position with PlayerScript.AimCoordinate to learn whether the player's shot picked this
    /// person.
    /// </summary>
    private AimDistance lastAimCoordinate = new AimDistance();

    /// <summary>
    /// Time of the last matched waypoint. It is used to ignore the stuck-at-waypoint check for 1.5
    /// s after a trigger.
    /// </summary>
    private float lastTimeWayPointEnter;

    public bool isDead;
    private float timeDead;

    private float lastTimeInsult;

    private MeshRenderer lowMeshRenderer;

    public static bool _IsStartShootingTrigger = false;
    public static bool _IsStartCatch = false;

    /// <summary>
    /// Written by SetJab for the punch this person throws: true for Jab and Jab1, false for Jab2 to
    /// Jab5.
    /// </summary>
    public static bool _IsHeadStrike = true;
    /// <summary>
    /// Inside 40 units the high mesh is shown. From 40 to 44 the low mesh is shown, and beyond
    /// distanceStartVisibleMesh the person may be hidden. SetCarOnRoadLine also uses 44 to choose a
    /// spawn point.
    /// </summary>
    public static float distanceStartHighMesh = 40f;
    public static float distanceStartVisibleMesh = 44f;
    /// <summary>
    /// Shared flag set by any killing or tank contact and cleared in every Start. While set,
    /// pedestrians within distanceStartRunAway flee or draw weapons; clearing it makes unarmed
    /// runaways stop.
    /// </summary>
    public static bool needRun = false;
    private static float distanceMinForEscape = 30f;
    /// <summary>
    /// Only used for revival: dead bodies revive beyond 150 / 3 = 50 units, or beyond 150 * 2 / 3 =
    /// 100 units after a gun or shell death.
    /// </summary>
    private static float distanceMaxForEscapeh = 150f;
    public static float distanceStartRunAway = 10f;
    /// <summary>
    /// Pistol carriers fire inside 2/3 of this (about 16.7 units by default), aim without firing up
    /// to 25, and chase beyond. It also scales the bullet force and the wall raycast length.
    /// </summary>
    public float distanceStartShoot = 25f;

    /// <summary>
    /// Strength tag of this person's current attack: 0 for a plain jab, 10 for Jab1, 30 for the
    /// knife. It is shared by all instances, so the last attacker sets it.
    /// </summary>
    public static int _WeaponStrike = 0;

    /// <summary>
    /// Tracks whether the low mesh was switched off for distance, so that it is switched back on
    /// only once when the person comes inside 44 units.
    /// </summary>
    public bool isVisibleLowPoly = true;
    public float timeLastInvisible;
    public float timeArise;
    public float timeLastRemove;
        
    /// <summary>
    /// Living, enabled pedestrians. Each one adds itself in OnEnable and removes itself on death or
    /// disable; dead people are not re-added until RestartFromDeadToLife.
    /// </summary>
    public static List<WalkinPersonScript> _listPersonActive = new List<WalkinPersonScript>();
    /// <summary>
    /// Overwritten in Start with the inspector value of currentHealth; the 10 only applies if
    /// revival code runs before Start.
    /// </summary>
    private int startHealth = 10;
    /// <summary>
    /// Direction along the current line. True walks up the point indices and onto a finish line;
    /// false walks down and onto a start line. GetPointForEscape switches it.
    /// </summary>
    private bool isFronGo = true;

    private void OnEnable()
    {
        // Registering on enable keeps _listPersonActive in step with the object being active. A
        // disable/enable toggle also re-registers the person.
        AddToAim();
    }

    private void OnDisable()
    {
        // A disabled person leaves the list first. If it was dying or lying dead (6 or 7), it is
        // then reset here so it comes back alive the next time it is enabled.
        RemoveFromAim();
        if (CurrentState == 6 || CurrentState == 7)
        {
            isDead = false;
            currentHealth = startHealth;
            // Restores the fields that TakeDead changed (kinematic body, disabled box collider,
            // blood) and hides the dropped pistol pickup in favour of the held pistol.
            bloodParticleSystem.Stop();
            rigid.isKinematic = false;
            bodyBoxCollider.enabled = true;

            if (isTalking)
            {
                CurrentState = 4;
            }
            else
            {
                CurrentState = 1;
            }

            if (moneyPack != null)
            {
                moneyPack.SetActive(false);
                moneyPack = null;
            }

            if (pistolForTake != null && isHavePistol && pistolForTake.activeSelf)
            {
                pistolForTake.SetActive(false);
                pistol.SetActive(true);
            }
        }
    }

    private void AddToAim()
    {
        // Identity is checked through GetHashCode so that a repeated enable never adds the same
        // person twice. People with zero or less health are never added.
        bool itsHasBeenAdded = false;
        foreach (var walkingPerson in _listPersonActive)
        {
            if (walkingPerson.GetHashCode() == GetHashCode())
            {
                itsHasBeenAdded = true;
                break;
            }
        }
        if (!itsHasBeenAdded && currentHealth > 0)
        {
            _listPersonActive.Add(this);
        }
    }

    private void RemoveFromAim()
    {
        // Walks backwards and stops at the first match, so one entry is removed and the indices
        // still to visit are not shifted.
        for (int i = _listPersonActive.Count - 1; i >= 0; i--)
        {
            if (_listPersonActive[i].GetHashCode() == GetHashCode())
            {
                _listPersonActive.RemoveAt(i);
                break;
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        // Start needs a Rigidbody, Animator, NavMeshAgent and BoxCollider on this object, an
        // object named "MainPlayer", a non-null lineList[currentLine] and at least four
        // AudioSources (six for pistol carriers).
        rigid = GetComponent<Rigidbody>();
        _IsRunAway = false;
        if (isTalking)
        {
            CurrentState = 4;
        }
        else
        {
            CurrentState = 1;
        }

        // Clears the shared panic flag for everyone, not only for this person.
        needRun = false;

        startHealth = currentHealth;

        anim = GetComponent<Animator>();

        destinationPlayer = GameObject.Find("MainPlayer").transform;
        nav = GetComponent<NavMeshAgent>();
        speedCurrent = nav.speed;

        // The magazine, pistol pickup and bat pickup are loot that stays hidden until TakeDead or
        // TakeDamageFromBlow shows it.
        if (bulletMag != null && bulletsMagCount > 0)
        {
            bulletMag.SetActive(false);
        }
        if (pistolForTake != null)
        {
            pistolForTake.SetActive(false);
        }

        if (batForTake != null)
        {
            batForTake.SetActive(false);
        }

        if (pistol != null)
        {
            pistol.SetActive(false);
        }
        if (knife != null)
        {
            knife.SetActive(false);
        }

        // The optional SphereCollider is the fist or knife hit zone. It stays off except for the
        // 0.25 s strike window in SetJab and SetKnifeStrike.
        if (GetComponent<SphereCollider>())
        {
            jabSphereCollider = GetComponent<SphereCollider>();
            jabSphereCollider.enabled = false;
        }

        if (lowPolyMesh != null)
        {
            this.lowMeshRenderer = lowPolyMesh.GetComponentInChildren<MeshRenderer>();

            if (isNowLowPoly)
            {
                lowPolyMesh.SetActive(true);
                highPolyMesh.SetActive(false);
            }
            else
            {
                highPolyMesh.SetActive(true);
                lowPolyMesh.SetActive(false);
            }
        }

        bodyBoxCollider = GetComponent<BoxCollider>();
        bodyBoxCollider.enabled = true;
        // The first ParticleSystem found among the children is treated as the blood effect. The
        // inactive list is fetched a second time to read it.
        if (GetComponentsInChildren<ParticleSystem>().GetLength(0) > 0)
        {
            bloodParticleSystem = GetComponentsInChildren<ParticleSystem>()[0];
            bloodParticleSystem.Stop();
        }


        if (lineList[currentLine])
        {
            points = lineList[currentLine].GetComponentsInChildren<Transform>();
        }

        if (moneyPack != null)
        {
            moneyPack.SetActive(false);
        }

        // Audio sources are taken by component order: 0 serves both strike and shot, 1 pain, 2
        // second pain, 3 insult, 4 optional help cry, 5 pistol warning. A missing index 4 is
        // caught and becomes null; index 5 is read only for pistol carriers.
        strikeAudio = GetComponents<AudioSource>()[0];
        shootAudio = GetComponents<AudioSource>()[0];
        painAudio = GetComponents<AudioSource>()[1];
        pain2Audio = GetComponents<AudioSource>()[2];
        insultAudio = GetComponents<AudioSource>()[3];
        try
        {
            helpAudio = GetComponents<AudioSource>()[4];
        }
        catch (Exception)
        {
            helpAudio = null;
        }
        if (isHavePistol)
        {
            notMoveAudio = GetComponents<AudioSource>()[5];
        }

        this.SetCurrentAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        // While the player is dead, every pedestrian stays idle and skips all decisions.
        if (PlayerScript._IsDead)
        {
            CurrentState = 0;
            this.SetCurrentAnimation();
            return;
        }

        // The animation refresh runs about every 0.08 s rather than every frame. The decision
        // block below resets this timer when it runs.
        if (time + 0.08f < Time.time)
        {
            this.SetCurrentAnimation();
            time = Time.time;
        }
        // Decisions run every 0.15 s. time1 is only advanced while CurrentState is below 5, so in
        // state 7 the revival check runs every frame once 0.15 s have passed.
        if (time1 + 0.15f < Time.time)
        {
            if (CurrentState < 5)
            {
                time1 = Time.time;
                time = time1;
                distance = Vector3.Distance(transform.position, destinationPlayer.position);
                mainPlayerCurrentPosition = destinationPlayer.position.x + destinationPlayer.position.z;
                // Unarmed fighters. Inside the tank they may flee; on foot their reaction depends
                // on distance. Below 1.8 units they punch, below 3.5 they take a fighting stance,
                // below 4 they stand and watch, and farther away they resume running, talking or
                // walking. Police never punch or take a stance.
                if (canFight && !isHavePistol && !isHaveKnife)
                {
                    if (CarPlayerScript.isInTankNow)
                    {
                        // Fleeing starts once per panic: needRun must be set, the player within 10
                        // units and _IsRunAway still false. A null escape point keeps the old
                        // destination but still switches to running.
                        if (needRun && distance < distanceStartRunAway && pointsForEscape != null && !_IsRunAway)
                        {
                            Transform finishPoint = GetPointForEscape(destinationPlayer.position);
                            Debug.Log(finishPoint);
                            if (finishPoint != null)
                            {
                                nav.destination = finishPoint.position;
                            }
                            CurrentState = 2;
                            _IsRunAway = true;
                            if (helpAudio != null)
                            {
                                StartCoroutine(StartScreemHelp());
                            }
                        }
                    }
                    if (distance < 1.8f && !isPoliceMan)
                    {
                        if (!PlayerScript._IsCarControll)
                        {
                            if (!PlayerScript._IsJabStrikeShootNow)
                            {
                                // The person turns to face the player only when the sampled x + z
                                // changed and is non-zero. Turning is also skipped while the
                                // player is striking or driving, so a person being hit is not
                                // snapped around.
                                if (mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0)
                                {
                                    transform.LookAt(destinationPlayer.position +
                                                     new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                                }

                            }
                        }
                        // SetJab does nothing unless CurrentState is below 5, so starting it every
                        // 0.15 s does not stack punches while one is in progress.
                        StartCoroutine(SetJab());
                    }
                    else if (!PlayerScript._IsCarControll && distance < 3.5f && !isPoliceMan)
                    {
                        CurrentState = 3;
                        if (mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0)
                        {
                            transform.LookAt(destinationPlayer.position +
                                             new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                        }
                    }
                    else if (!PlayerScript._IsCarControll && distance < 4f)
                    {
                        CurrentState = 0;
                        if (mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0)
                        {
                            transform.LookAt(destinationPlayer.position +
                                             new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                        }
                    }
                    else
                    {
                        if (_IsRunAway)
                        {
                            CurrentState = 2;
                        }
                        else
                        {
                            if (isTalking)
                            {
                                CurrentState = 4;
                            }
                            else
                            {
                                CurrentState = 1;
                            }
                        }
                    }
                }
                else if (!canFight && !isHavePistol && !isHaveKnife)
                {
                    if (needRun && distance < distanceStartRunAway && pointsForEscape != null && !_IsRunAway)
                    {
                        Transform finishPoint = GetPointForEscape(destinationPlayer.position);
                        Debug.Log(finishPoint);
                        if (finishPoint != null)
                        {
                            nav.destination = finishPoint.position;
                        }
                        CurrentState = 2;
                        _IsRunAway = true;
                        if (helpAudio != null)
                        {
                            StartCoroutine(StartScreemHelp());
                        }
                    }
                    else if (_IsRunAway)
                    {
                        CurrentState = 2;
                    }
                    else if (!PlayerScript._IsCarControll && distance < 1.5f)
                    {
                        // The person also turns when it was walking, running or in a stance (1 to
                        // 3) as it stops, even if the player did not move.
                        if ((!PlayerScript._IsJabStrikeShootNow && mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0) || (CurrentState > 0 && CurrentState < 4))
                        {
                            transform.LookAt(destinationPlayer.position +
                                             new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                        }
                        CurrentState = 0;
                    }
                    else
                    {
                        if (isTalking)
                        {
                            CurrentState = 4;
                        }
                        else
                        {
                            CurrentState = 1;
                        }
                    }
                }
                else if (isHavePistol)
                {
                    if (isReadyShoot)
                    {
                        if (distance < distanceStartShoot * 2 / 3)
                        {
                            isWallBeforeBullet = false;
                            // Shots closer than 3 units skip the wall test. Otherwise a raycast
                            // along the bullet's forward axis that hits the "Building" layer
                            // within distanceStartShoot cancels the shot, and the person keeps
                            // moving.
                            if (distance > 3 && Physics.Raycast(bullet.transform.position, bullet.transform.forward, out hitInfo, distanceStartShoot) && hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("Building"))
                            {
                                isWallBeforeBullet = true;

                            }
                            if (!isWallBeforeBullet)
                            {
                                nav.Stop();
                                if (mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0)
                                {
                                    transform.LookAt(destinationPlayer.position +
                                                     new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                                }
                                // SetShoot is guarded by CurrentState < 5, so it fires at most
                                // once per 1.85 s cycle.
                                StartCoroutine(SetShoot());
                            }
                            else if (_IsRunAway)
                            {
                                CurrentState = 2;
                            }
                            else
                            {
                                if (isTalking)
                                {
                                    CurrentState = 4;
                                }
                                else
                                {
                                    CurrentState = 1;
                                }
                            }
                        }
                        else if (distance < distanceStartShoot)
                        {

                            CurrentState = 3;
                            if (mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0)
                            {
                                transform.LookAt(destinationPlayer.position +
                                                 new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                            }
                        }
                        else
                        {
                            // Out of range: state 2 with a pistol makes SetCurrentAnimation chase
                            // the player unless the player is in the tank.
                            CurrentState = 2;
                        }

                    }
                    else if (needRun && distance < distanceStartRunAway && pointsForEscape != null)
                    {
                        // When a panic reaches a pistol carrier, it draws the weapon and runs at
                        // the player. _IsRunAway here marks the armed chase rather than flight.
                        nav.destination = destinationPlayer.position;
                        pistol.SetActive(true);
                        _IsRunAway = true;
                        isReadyShoot = true;
                        CurrentState = 2;
                    }
                    else if (!PlayerScript._IsCarControll && distance < 3.5f)
                    {
                        if ((!PlayerScript._IsJabStrikeShootNow && mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0) || (CurrentState > 0 && CurrentState < 4))
                        {
                            transform.LookAt(destinationPlayer.position +
                                             new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                        }
                        CurrentState = 0;
                    }
                    else
                    {
                        if (isTalking)
                        {
                            CurrentState = 4;
                        }
                        else
                        {
                            CurrentState = 1;
                        }
                    }
                }
                else if (isHaveKnife)
                {
                    if (isReadyKnife)
                    {
                        if (!PlayerScript._IsCarControll && distance < 1.5f)
                        {
                            nav.Stop();
                            if (mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0)
                            {
                                transform.LookAt(destinationPlayer.position +
                                                 new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                            }
                            StartCoroutine(SetKnifeStrike());
                        }
                        else if (!PlayerScript._IsCarControll && distance < 2f)
                        {
                            CurrentState = 3;
                            if (mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0)
                            {
                                transform.LookAt(destinationPlayer.position +
                                                 new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                            }
                        }
                        else
                        {
                            CurrentState = 2;
                        }

                    }
                    else if (needRun && distance < distanceStartRunAway && pointsForEscape != null)
                    {
                        nav.destination = destinationPlayer.position;
                        knife.SetActive(true);
                        _IsRunAway = true;
                        isReadyKnife = true;
                        CurrentState = 2;
                    }
                    else if (!PlayerScript._IsCarControll && distance < 3.5f)
                    {
                        // This branch also turns the person for state 4, unlike the pistol branch,
                        // which stops at 3.
                        if ((!PlayerScript._IsJabStrikeShootNow && mainPlayerCurrentPosition != mainPlayerLastPosition && mainPlayerCurrentPosition != 0) || (CurrentState > 0 && CurrentState < 5))
                        {
                            transform.LookAt(destinationPlayer.position +
                                             new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                        }
                        CurrentState = 0;
                    }
                    else
                    {
                        if (isTalking)
                        {
                            CurrentState = 4;
                        }
                        else
                        {
                            CurrentState = 1;
                        }
                    }
                }

                // Mesh level of detail. Under distanceStartHighMesh the high mesh is shown.
                // Farther out the low mesh is used, and past distanceStartVisibleMesh the branch
                // that hides both meshes can run. Dead bodies keep whatever mesh they had.
                if (lowPolyMesh != null && !isDead)
                {
                    if (distance < distanceStartHighMesh)
                    {
                        if (isNowLowPoly || !highPolyMesh.activeSelf)
                        {
                            highPolyMesh.SetActive(true);
                            lowPolyMesh.SetActive(false);
                            isNowLowPoly = false;
                        }
                    }
                    else
                    {
                        if (!isNowLowPoly || !highPolyMesh.activeSelf)
                        {
                            lowPolyMesh.SetActive(true);
                            highPolyMesh.SetActive(false);
                            isNowLowPoly = true;
                        }
                        else if(distance < distanceStartVisibleMesh)
                        {
                            if (!isVisibleLowPoly)
                            {
                                lowPolyMesh.SetActive(true);
                                highPolyMesh.SetActive(false);
                                isNowLowPoly = true;
                                isVisibleLowPoly = true;
                            }
                        }
                        else if (isVisibleLowPoly)
                        {
                            lowPolyMesh.SetActive(false);
                            highPolyMesh.SetActive(false);
                            isNowLowPoly = true;
                            isVisibleLowPoly = false;
                        }
                    }
                }


                // The player shot this person when their weapon state is above 1, the shot flag is
                // still set and the chosen aim point equals the one this person registered.
                // Clearing the flag stops a second person from taking the same shot. Health of
                // -300 makes revival wait for 100 units of distance.
                if (PlayerScript._WeaponState > 1 && PlayerScript._IsJabStrikeShootNow && PlayerScript.AimCoordinate.position3d == lastAimCoordinate.position3d && PlayerScript.AimCoordinate.distance > 0)
                {
                    PlayerScript._IsJabStrikeShootNow = false;
                    currentHealth = -300;
                    // Police skip TakeDead, so SetDead turns them into armed police instead of
                    // leaving a body.
                    if (!isPoliceMan)
                    {
                        TakeDead();
                    }
                    StartCoroutine(SetDead());
                    if (PlayerScript._CurrentStar < 3)
                    {
                        PlayerScript._CurrentStar = 3;
                        destinationPlayer.gameObject.GetComponent<PlayerScript>().SetStars();
                    }
                }


                this.SetCurrentAnimation();

                // Saved after all the comparisons above, so the next sample tests movement since
                // this one.
                mainPlayerLastPosition = mainPlayerCurrentPosition;

                if (!needRun)
                {
                    // When the shared panic clears, unarmed runaways stop and idle. Armed people
                    // with a drawn weapon keep _IsRunAway.
                    if (_IsRunAway && !isReadyShoot && !isReadyKnife)
                    {
                        _IsRunAway = false;

                        CurrentState = 0;
                    }
                }

                // A walker standing within 0.5 units of its target point for over 1.5 s after the
                // last trigger is treated as stuck. Toggling the object off and on re-registers it
                // in _listPersonActive and re-enables its colliders, so the waypoint trigger can
                // fire again.
                if (CurrentState == 1)
                {
                    if (lastTimeWayPointEnter + 1.5f < Time.time)
                    {
                        if (Vector3.Distance(transform.position, points[currentPoint].position) < 0.5f)
                        {
                            lastTimeWayPointEnter = Time.time;
                            gameObject.SetActive(false);
                            gameObject.SetActive(true);
                        }
                    }
                }
            }
            else if (CurrentState == 7)
            {
                distance = Vector3.Distance(transform.position, destinationPlayer.position);
                // Gunshot and tank deaths (health below -200) only revive beyond 100 units. Other
                // deaths revive beyond 50 units or 20 s after SetDead started. Each restart sets
                // state 777 at once, so the coroutine starts once.
                if (currentHealth < -200)
                {
                    if (distance > distanceMaxForEscapeh * 2 / 3)
                    {
                        StartCoroutine(RestartFromDeadToLife());
                    }
                }
                else if (distance > distanceMaxForEscapeh / 3 || timeDead + 20f < Time.time)
                {
                    StartCoroutine(RestartFromDeadToLife());
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Waypoint handling is skipped while an armed person on foot has a weapon drawn, because
        // they are chasing the player, not walking.
        if (other.gameObject.tag.Contains("WayPoint"))
        {
            if ((!PlayerScript._IsCarControll && !isReadyKnife && !isReadyShoot) || PlayerScript._IsCarControll)
            {
                if (lineList[currentLine])
                {
                    WayPointCarScript wayPointCarScript = other.gameObject.GetComponent<WayPointCarScript>();
                    // Only the trigger that belongs to the current line and has the same name as
                    // the current target point counts; other waypoints along the way are ignored.
                    if (wayPointCarScript && lineList[currentLine] && wayPointCarScript.gameObject.transform.parent.gameObject.Equals(lineList[currentLine]) && other.name == points[currentPoint].name)
                    {
                        lastTimeWayPointEnter = Time.time;

                        if (isFronGo)
                        {
                            currentPoint++;
                            // Past the last point, the person jumps to a random finish line and
                            // starts at index 0. With no finish lines it loops to point 0 of the
                            // same line. Random.Range(0, 0) returns 0, and the count check keeps
                            // the empty list from being indexed.
                            if (currentPoint >= points.GetLength(0))
                            {
                                currentPoint = 0;
                                int finishRoadLinesCount =
                                    lineList[currentLine].GetComponent<RoadLineScript>().finishRoadLineList.Count;
                                int rand = Random.Range(0, finishRoadLinesCount);
                                if (finishRoadLinesCount > 0)
                                {
                                    lineList[currentLine] =
                                        lineList[currentLine].GetComponent<RoadLineScript>().finishRoadLineList[rand].
                                            gameObject;
                                    points = lineList[currentLine].GetComponent<RoadLineScript>().pointList;
                                }
                            }
                        }
                        else
                        {
                            currentPoint--;
                            // Walking backwards below index 0 picks a random start line and
                            // continues from its last point. With no start lines the person
                            // returns to the last point of the same line.
                            if (currentPoint < 0)
                            {
                                int startRoadLinesCount =
                                    lineList[currentLine].GetComponent<RoadLineScript>().startRoadLineList.Count;
                                int rand = Random.Range(0, startRoadLinesCount);
                                if (startRoadLinesCount > 0)
                                {
                                    lineList[currentLine] =
                                        lineList[currentLine].GetComponent<RoadLineScript>().startRoadLineList[rand]
                                            .gameObject;
                                    points = lineList[currentLine].GetComponent<RoadLineScript>().pointList;
                                    currentPoint = points.GetLength(0) - 1;
                                }
                                else
                                {
                                    currentPoint = points.GetLength(0) - 1;
                                }
                            }
                        }

                    }


                }
            }
            
        }
        else if (!CarPlayerScript.isInTankNow && other.gameObject.tag == "Player" && currentHealth > 0)
        {
            // A player strike arrives as the player's SphereCollider, found through the collider's
            // ToString text. Each strike is used once because the shared flag is cleared at once.
            if (CurrentState < 6 && PlayerScript._IsJabStrikeShootNow && other.ToString().Contains("SphereCollider"))
            {
                PlayerScript._IsJabStrikeShootNow = false;
                if (isPoliceMan)
                {
                    // A policeman who is hit switches every living enemy to its police script
                    // before taking the damage.
                    SwitchToPoliceWithPistol();
                }
                // Damage is 35 × (weapon state + 1) × hand multiplier. With weapon 0 and
                // multiplier 1, 100 health goes 65, 30, then -5 on the third hit. A weapon-1 hit
                // does 70 and also raises the wanted level to 2.
                currentHealth -= 35 * (PlayerScript._WeaponState + 1) * PlayerScript._HandStrikePowerMulty;
                if (PlayerScript._WeaponState == 1)
                {
                    if (PlayerScript._CurrentStar < 2)
                    {
                        PlayerScript._CurrentStar = 2;
                        PlayerScript._Star2LastTimeSet = Time.time;
                        destinationPlayer.gameObject.GetComponent<PlayerScript>().SetStars();
                    }
                }
                other.transform.LookAt(transform);

                strikeAudio.Play();


                if (currentHealth > 0)
                {
                    StartCoroutine(TakeDamageFromJab());
                }
                else
                {
                    TakeDead();
                    StartCoroutine(SetDead());
                }
            }
            else if (PlayerScript.isRun && !PlayerScript._IsJabStrikeShootNow && other.ToString().Contains("BoxCollider"))
            {
                if (CurrentState < 3)
                {
                    transform.LookAt(other.transform);
                    transform.Rotate(0, 90, 0);
                    rigid.AddForce(transform.forward * 9000, ForceMode.Impulse);
                    StartCoroutine(TakeStumble(false, null));
                }
                else if (CurrentState < 6)
                {
                    transform.LookAt(other.transform);
                    transform.Rotate(0, 90, 0);
                    rigid.AddForce(transform.forward * 5000, ForceMode.Impulse);
                }
            }
        }
        else if (!isDead && other.gameObject.tag == "BulletPlayer")
        {

            if (!PlayerScript._IsCarControll)
            {
                if (!isNowLowPoly)
                {
                    if (PlayerScript._IsFindingAimForShoot || PlayerScript._IsJabStrikeShootNow)
                    {
                        if (PlayerScript._IsFindingAimForShoot)
                        {
                            if (GetComponentInChildren<Renderer>().isVisible)
                            {
                                lastAimCoordinate = new AimDistance(transform.position, distance, false, false);
                                PlayerScript.AimCoordinateList.Add(lastAimCoordinate);
                            }
                        }
                    }
                }
            }
            else
            {
                // A tank shell does 350 damage and throws the body away from the shell.
                if (PlayerScript._IsJabStrikeShootNow && CarPlayerScript.isInTankNow)
                {
                    // 350 damage kills any pedestrian at up to 350 health; the blow pushes the
                    // body away from the shell.
                    currentHealth -= 350;
                    StartCoroutine(TakeDamageFromBlow(transform.position - other.transform.position));

                }
            }



        }
        else if (PlayerScript._IsCarControll && CarPlayerScript.isInTankNow && currentHealth > 0)
        {
            if (other.gameObject.tag == "TankTrigger")
            {

                if (PlayerScript._CurrentStar < 1)
                {
                    PlayerScript._CurrentStar = 1;
                    destinationPlayer.gameObject.GetComponent<PlayerScript>().SetStars();

                }
                needRun = true;
                PlayerScript.lastPositionCrime = transform.position;
                PlayerScript.lastTimeCrime = Time.time;
            }
            else if (other.gameObject.tag == "Player")
            {

                AccidentByCar(300, transform.forward * 300);
            }

        }
    }

    /// <summary>
    /// Hit reaction for a jab that left health above zero. The person is frozen in state 8 for 0.5
    /// s and then goes to the stance (3), unless something else changed the state in the meantime.
    /// </summary>
    IEnumerator TakeDamageFromJab()
    {
        CurrentState = 8;
        nav.Stop();
        if (!isNowLowPoly && !isDead)
        {
            anim.speed = 1.5f;
            // Reads the player's strike flag in PlayerScript, not this class's _IsHeadStrike, to
            // choose the head or body reaction.
            if (PlayerScript._IsHeadStrike)
            {
                anim.SetTrigger("TakeJab");
            }
            else
            {
                anim.SetTrigger("TakeBody");
            }

        }

        if (!isDead && !isPoliceMan)
        {
            painAudio.Play();
        }

        yield return new WaitForSeconds(0.5f);
        if (CurrentState == 8)
        {
            CurrentState = 3;
        }

        // Hitting an armed person makes them draw their weapon and start the armed chase.
        if (isHavePistol && !isReadyShoot)
        {
            isReadyShoot = true;
            pistol.SetActive(true);
            _IsRunAway = true;
        }
        if (isHaveKnife && !isReadyKnife)
        {
            isReadyKnife = true;
            knife.SetActive(true);
            _IsRunAway = true;
        }
    }

    /// <summary>
    /// Common death entry. It removes the person from targeting, makes the body kinematic with its
    /// box collider off, starts the shared panic, records the crime position and time, and shows
    /// the loot pickups. SetDead must be started as well for the body to move on to state 7.
    /// </summary>
    public void TakeDead()
    {
        CurrentState = 6;
        isDead = true;
        SetCurrentAnimation();
        RemoveFromAim();
        nav.Stop();
        painAudio.Play();
        if (bloodParticleSystem != null && PlayerScript._IsHeadStrike)
        {
            bloodParticleSystem.Play();
        }
        rigid.isKinematic = true;
        bodyBoxCollider.enabled = false;

        if (PlayerScript._CurrentStar < 1)
        {
            PlayerScript._CurrentStar = 1;
            destinationPlayer.gameObject.GetComponent<PlayerScript>().SetStars();

        }
        needRun = true;
        PlayerScript.lastPositionCrime = transform.position;
        PlayerScript.lastTimeCrime = Time.time;
        if (bulletMag != null && bulletsMagCount > 0)
        {
            bulletMag.SetActive(true);
        }

        if (pistolForTake != null && isHavePistol)
        {
            pistolForTake.SetActive(true);
            pistol.SetActive(false);
        }

        if (batForTake != null)
        {
            batForTake.SetActive(true);
        }


    }

    /// <summary>
    /// Death follow-up. After 1 s it counts the kill toward the wanted level, then either turns a
    /// policeman into armed police or leaves the body in state 7, where Update waits to revive it.
    /// </summary>
    public IEnumerator SetDead()
    {
        timeDead = Time.time;
        yield return new WaitForSeconds(1f);

            _CountStrikedByHandMan++;
            if (_CountStrikedByHandMan >= 3)
            {
                if (PlayerScript._CurrentStar <= 2)
                {
                    PlayerScript._CurrentStar = 2;
                    _CountStrikedByHandMan = 0;
                    PlayerScript._Star2LastTimeSet = Time.time;
                }
            }
        // Police end here without entering state 7, so their revival check never runs.
        if (isPoliceMan)
        {
            yield return new WaitForSeconds(1f);
            SwitchToPoliceWithPistol();
            yield break;
        }

            CurrentState = 7;
    }

    /// <summary>
    /// State 777 is outside every Update and SetCurrentAnimation branch, which keeps all decisions
    /// off for the 1 s the stand-up takes. The person is re-registered for targeting at once.
    /// </summary>
    public IEnumerator RestartFromDeadToLife()
    {
        CurrentState = 777;
        currentHealth = startHealth;
        bloodParticleSystem.Stop();
        rigid.isKinematic = false;
        bodyBoxCollider.enabled = true;
        AddToAim();
        if (!isNowLowPoly)
        {
            anim.SetTrigger("StandUp");
        }

        yield return new WaitForSeconds(1f);
        isDead = false;
        if (moneyPack != null)
        {
            moneyPack.SetActive(false);
            moneyPack = null;
        }

        if (pistolForTake != null && isHavePistol && pistolForTake.activeSelf)
        {
            pistolForTake.SetActive(false);
            pistol.SetActive(true);
        }

        if (knife != null && isHaveKnife && knife.activeSelf)
        {
            knife.SetActive(false);
        }

        // Revived armed people holster their weapons until another hit or panic readies them.
        isReadyShoot = false;
        isReadyKnife = false;
        if (isTalking)
        {
            CurrentState = 4;
        }
        else
        {
            CurrentState = 1;
        }
    }

    /// <summary>
    /// Damage is always applied, but the push and reaction only happen while the person is not
    /// already dead (state below 6). For example, 300 damage on 100 health leaves -200, which
    /// kills; revival then waits for 50 units of distance or 20 s.
    /// </summary>
    public void AccidentByCar(int damage, Vector3 directImpulse)
    {
        currentHealth -= damage;

        if (CurrentState < 6)
        {
            rigid.AddForce(directImpulse, ForceMode.Impulse);
            StartCoroutine(RestartAfterAccidentByCar());
        }

    }

    public IEnumerator RestartAfterAccidentByCar()
    {
        CurrentState = 8;
        nav.Stop();
        GetComponent<BoxCollider>().enabled = false;
        pain2Audio.Play();
        if (!isNowLowPoly)
        {
            anim.SetTrigger("Slip");
        }

        // Only health strictly below zero dies here; exactly zero takes the recovery path. The box
        // collider is turned back on only so TakeDead can turn it off again.
        if (currentHealth < 0)
        {
            GetComponent<BoxCollider>().enabled = true;
            if (PlayerScript._CurrentStar <= 2)
            {
                PlayerScript._CurrentStar = 2;
                PlayerScript._Star2LastTimeSet = Time.time;
            }
            TakeDead();
            StartCoroutine(SetDead());
        }
        else
        {
            // Survivors lie for 3.5 s, stand for 0.5 s, then get their collider back and take a
            // stance if still in state 8.
            yield return new WaitForSeconds(3.5f);
            if (!isNowLowPoly)
            {
                anim.SetTrigger("Idle");
            }

            yield return new WaitForSeconds(0.5f);
            GetComponent<BoxCollider>().enabled = true;
            if (CurrentState == 8)
            {
                CurrentState = 3;
            }
        }

    }
    /// <summary>
    /// Only a policeman triggers the switch. A living policeman swaps itself to PoliceWalkScript.
    /// Then every "Enemy"-tagged object with a living WalkinPersonScript has that script disabled
    /// (which removes it from _listPersonActive) and its PoliceWalkScript enabled, if it has one.
    /// </summary>
    public void SwitchToPoliceWithPistol()
    {
        if (isPoliceMan)
        {
            if (!isDead)
            {
                GetComponent<PoliceWalkScript>().enabled = true;
                GetComponent<WalkinPersonScript>().enabled = false;
            }
            foreach (GameObject person in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                if (person.GetComponent<WalkinPersonScript>() && !person.GetComponent<WalkinPersonScript>().isDead)
                {
                    if (person.GetComponent<PoliceWalkScript>())
                    {
                        person.GetComponent<PoliceWalkScript>().enabled = true;
                    }
                    if (person.GetComponent<WalkinPersonScript>())
                    {
                        person.GetComponent<WalkinPersonScript>().enabled = false;
                    }

                }


            }

        }

    }

    /// <summary>
    /// Picks a flee target on the road network. When TrafficController.IsBehindPoint returns true
    /// for the line's last point and the player, the person reverses onto the first start line, if
    /// any, and the return value is that line's first point. Otherwise it heads forward to the
    /// current line's last point. With no start line the result is null and the caller keeps the
    /// old destination.
    /// </summary>
    private Transform GetPointForEscape(Vector3 playerPosition)
    {
        RoadLineScript oldLineScript = lineList[currentLine].GetComponent<RoadLineScript>();
        if(TrafficController.IsBehindPoint(oldLineScript.pointList[oldLineScript.pointList.GetLength(0)-1],destinationPlayer,0))
        {
            if (oldLineScript.startRoadLineList.Count > 0)
            {
                for (int i = 0; i < lineList.GetLength(0); i++)
                {
                    // currentLine only moves if the start line is also in lineList. Points and the
                    // target are switched to the start line in any case.
                    if (oldLineScript.startRoadLineList[0].gameObject.Equals(lineList[i]))
                    {
                        currentLine = i;
                        points = oldLineScript.startRoadLineList[0].pointList;
                        break;
                    }
                }

                currentPoint = 0;
                isFronGo = false;
                return oldLineScript.startRoadLineList[0].pointList[0];
            }
        }
        else
        {
            currentPoint = oldLineScript.pointList.GetLength(0)-1;
            isFronGo = true;
            return oldLineScript.pointList[oldLineScript.pointList.GetLength(0) - 1];

        }
        return null;
    }

    private void SetCurrentAnimation()
    {

        // Guards calls that come before Start has assigned the animator.
        if (anim == null)
        {
            return;
        }

        if (CurrentState == 7)
        {
            if (!isNowLowPoly)
            {
                // Each trigger is fired only when the animator is not already in the matching
                // state; without this check the 0.08 s refresh would restart the animation over
                // and over. Low-poly people skip the animator altogether.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("dyi_lay"))
                {
                    anim.SetTrigger("Dead_Lay");
                }
            }

        }
        else if (CurrentState == 6)
        {
            if (!isNowLowPoly)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Dead"))
                {
                    anim.SetTrigger("Dead");
                }
            }

        }
        else if (CurrentState == 3)
        {
            // The stance depends on equipment: a fist pose with an insult, an aimed pistol with
            // the warning sound, or a knife idle. The agent is stopped in every case.
            if (!isReadyShoot && !isReadyKnife)
            {
                if (!isNowLowPoly)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("ReadyFight"))
                    {
                        anim.SetTrigger("ReadyFight");
                        insultAudio.Play();
                    }
                }
            }
            else if (isReadyShoot)
            {
                if (!isNowLowPoly)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Shoot"))
                    {
                        notMoveAudio.Play();
                        anim.SetTrigger("Shoot");
                    }
                }
            }
            else if (isReadyKnife)
            {
                if (!isNowLowPoly)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("idle_knife"))
                    {
                        anim.SetTrigger("KnifeIdle");
                    }
                }
            }
            nav.Stop();
        }
        else if (CurrentState == 2)
        {

            if (!isNowLowPoly)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
                {
                    anim.SetTrigger("Run");
                }
            }

            // Armed people run at the player unless the player is in the tank. Everyone else runs
            // to their current waypoint, which GetPointForEscape may have just set.
            if (!CarPlayerScript.isInTankNow && (isHavePistol || isHaveKnife))
            {
                nav.destination = destinationPlayer.position;
            }
            else
            {
                nav.destination = points[currentPoint].position;
            }

            nav.enabled = true;
            if (isTalking)
            {
                nav.speed = 6;
            }
            else
            {
                nav.speed = speedCurrent * 3;
            }

            nav.Resume();
        }
        else if (CurrentState == 1)
        {
            if (!isNowLowPoly)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
                {
                    anim.SetTrigger("Walk");
                }
            }

            nav.enabled = true;
            // The index is wrapped before use because line switches and SetCarOnRoadLine can leave
            // it past the end of the new point list.
            if (currentPoint >= points.GetLength(0))
            {
                currentPoint = 0;
            }
            nav.destination = points[currentPoint].position;
            nav.speed = speedCurrent;

            nav.Resume();
        }
        else if (CurrentState == 0)
        {
            if (!isNowLowPoly)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    anim.SetTrigger("Idle");
                }
            }
            nav.Stop();
            if (!isNowLowPoly)
            {
                if (!PlayerScript._IsDead)
                {
                    // Only female pedestrians insult the player while idling or talking, at most
                    // once per 10 s and never over a sound that is still playing.
                    if (!isMale && insultAudio != null)
                    {
                        if (lastTimeInsult + 10f < Time.time && !insultAudio.isPlaying)
                        {
                            insultAudio.Play();
                            lastTimeInsult = Time.time;
                        }
                    }
                }
            }

        }
        else if (CurrentState == 4)
        {
            if (!isNowLowPoly)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("TalkPhone"))
                {
                    anim.SetTrigger("TalkPhone");
                }
            }
            nav.Stop();
            if (!isNowLowPoly)
            {
                if (!PlayerScript._IsDead)
                {
                    if (!isMale && insultAudio != null)
                    {
                        if (lastTimeInsult + 10f < Time.time && !insultAudio.isPlaying)
                        {
                            insultAudio.Play();
                            lastTimeInsult = Time.time;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One punch, about 1.4 s long. The state is set to 5 at once so Update's repeated starts are
    /// ignored. After 0.1 s the animation plays; 0.3 s later the fist collider is live for 0.25 s,
    /// then 0.75 s of recovery. Each step is skipped once the person is dying (state 6 or above).
    /// </summary>
    public IEnumerator SetJab()
    {
        if (CurrentState < 5)
        {
            CurrentState = 5;
            // randJab 0 plays "Jab" and 1 to 5 play "Jab1" to "Jab5". For example, 1 gives "Jab1",
            // a head strike with _WeaponStrike 10, and 3 gives "Jab3", a body strike with 0.
            int randJab = UnityEngine.Random.Range(0, 6);
            string jabStr = "Jab";
            if (randJab > 0)
            {
                jabStr += randJab;
            }
            _WeaponStrike = 0;
            if (randJab == 1 || randJab == 0)
            {
                _IsHeadStrike = true;
                if (randJab == 1)
                {
                    _WeaponStrike = 10;
                }
            }
            else
            {
                _IsHeadStrike = false;
            }
            yield return new WaitForSeconds(0.1f);
            if (CurrentState < 6)
            {
                if (!isNowLowPoly)
                {
                    anim.speed = 1.7f;
                    anim.SetTrigger(jabStr);
                    transform.LookAt(destinationPlayer);
                }
                yield return new WaitForSeconds(0.3f);
            }
            if (CurrentState < 6)
            {
                jabSphereCollider.enabled = true;
                yield return new WaitForSeconds(0.25f);
                jabSphereCollider.enabled = false;
                yield return new WaitForSeconds(0.75f);
            }
            // The person returns to the stance only if nothing interrupted the attack. The
            // animator speed is reset in all cases.
            if (CurrentState == 5)
            {
                CurrentState = 3;
            }
            anim.speed = 1f;
        }
    }

    /// <summary>
    /// Same timing as SetJab, with a single knife animation and strength 30, plus an extra 0.25 s
    /// pause before the stance.
    /// </summary>
    public IEnumerator SetKnifeStrike()
    {
        if (CurrentState < 5)
        {
            CurrentState = 5;

            yield return new WaitForSeconds(0.1f);
            _WeaponStrike = 30;
            if (CurrentState < 6)
            {
                if (!isNowLowPoly)
                {
                    anim.speed = 1.4f;
                    anim.SetTrigger("KnifeAttack");
                    transform.LookAt(destinationPlayer);
                }
                yield return new WaitForSeconds(0.3f);
            }
            if (CurrentState < 6)
            {
                jabSphereCollider.enabled = true;
                yield return new WaitForSeconds(0.25f);
                jabSphereCollider.enabled = false;
                yield return new WaitForSeconds(0.75f);
            }
            if (CurrentState == 5)
            {
                yield return new WaitForSeconds(0.25f);
                if (CurrentState == 5)
                {
                    CurrentState = 3;
                }
            }
            anim.speed = 1f;
        }
    }

    public IEnumerator StartScreemHelp()
    {
        yield return new WaitForSeconds(0.5f);
        helpAudio.Play();
    }

    /// <summary>
    /// One shot, about 1.85 s. The reused bullet object is launched by physics force, pulled back
    /// to bulletPosition and hidden after 0.25 s, then the person holds fire for 1.4 s.
    /// </summary>
    public IEnumerator SetShoot()
    {
        if (CurrentState < 5)
        {
            CurrentState = 5;
            anim.SetTrigger("Shoot");
            yield return new WaitForSeconds(0.2f);
            bullet.SetActive(true);
            bullet.GetComponent<Rigidbody>().isKinematic = false;
            // The force scales with distanceStartShoot: 25 × 1.5 = 37.5 along the bullet's forward
            // axis by default.
            bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.forward * distanceStartShoot * 1.5f);
            shootAudio.Play();
            yield return new WaitForSeconds(0.25f);
            bullet.GetComponent<Rigidbody>().isKinematic = true;
            bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
            bullet.transform.position = bulletPosition.transform.position;
            bullet.transform.rotation = bulletPosition.transform.rotation;
            bullet.SetActive(false);
            yield return new WaitForSeconds(1.4f);
            if (CurrentState == 5)
            {
                CurrentState = 3;
            }
        }
    }

    /// <summary>
    /// With isFighter false this is the full stumble: a 0.45 s reaction, then the stance, and armed
    /// people draw their weapon. With isFighter true it only turns toward fighterTransform after
    /// 0.25 s; with both false and null it brakes the body by raising drag tenfold for 0.25 s.
    /// </summary>
    public IEnumerator TakeStumble(bool isFighter, Transform fighterTransform)
    {
        if (!isFighter)
        {
            CurrentState = 8;
            nav.Stop();
            if (!isNowLowPoly)
            {
                anim.speed = 1f;
                anim.SetTrigger("Stumble");
            }
            if (!isNowLowPoly)
            {
                if (!PlayerScript._IsDead)
                {
                    if (insultAudio != null)
                    {
                        if (lastTimeInsult + 10f < Time.time && !insultAudio.isPlaying)
                        {
                            insultAudio.Play();
                            lastTimeInsult = Time.time;
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.45f);
            anim.SetTrigger("Idle");
            // Rebuilds the rotation quaternion with its x component set to zero, to undo tilt left
            // by the shove. The other components are copied as they are.
            transform.rotation = new Quaternion(0, transform.rotation.y, transform.rotation.z, transform.rotation.w);
            if (CurrentState == 8)
            {
                CurrentState = 3;
            }
            if (isHavePistol && !isReadyShoot)
            {
                isReadyShoot = true;
                pistol.SetActive(true);
                _IsRunAway = true;
            }
            if (isHaveKnife && !isReadyKnife)
            {
                isReadyKnife = true;
                knife.SetActive(true);
                _IsRunAway = true;
            }
        }
        else if (fighterTransform != null)
        {
            yield return new WaitForSeconds(0.25f);
            transform.LookAt(fighterTransform);
        }
        else if (fighterTransform == null)
        {
            rigid.drag *= 10;
            yield return new WaitForSeconds(0.25f);
            rigid.drag /= 10;
        }
    }

    /// <summary>
    /// True only when the low mesh renderer exists and some camera currently renders it; the high
    /// mesh is not checked.
    /// </summary>
    public bool IsVisibleCarInCamera()
    {
        if (lowMeshRenderer && lowMeshRenderer.isVisible)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Places a pooled person on a road line and activates it. It restores full health, then starts
    /// one point before the first point within 44 units of the player, so the person appears a step
    /// back from that point. If no point is that close, currentPoint keeps its old value and is
    /// clamped to the last point.
    /// </summary>
    public void SetCarOnRoadLine(RoadLineScript roadLineScript, RoadLineScript nextRoadLineScript)
    {
        if (roadLineScript)
        {
            currentHealth = startHealth;
            if (!nav)
            {
                nav = GetComponent<NavMeshAgent>();
            }
            if (!destinationPlayer)
            {
                destinationPlayer = GameObject.Find("MainPlayer").transform;
            }
            // The agent is disabled while transform.position is set directly, so the teleport is
            // not fought by the agent, and re-enabled afterwards.
            nav.enabled = false;
            lineList[currentLine] = roadLineScript.gameObject;
            currentNextLine = nextRoadLineScript;
            points = roadLineScript.pointList;
            for (int i = 0; i < points.GetLength(0); i++)
            {
                float pointDistance = Vector3.Distance(points[i].position, destinationPlayer.position);
                if (pointDistance <= distanceStartVisibleMesh)
                {

                    if (i > 0)
                    {
                        currentPoint = i - 1;
                    }
                    else
                    {
                        currentPoint = 0;
                    }
                    break;
                }
            }
            if (currentPoint < points.GetLength(0))
            {
                transform.position = points[currentPoint].position;
            }
            else
            {
                transform.position = points[points.GetLength(0) - 1].position;
            }
            nav.enabled = true;
            gameObject.SetActive(true);
            // The person faces the next point along the line; at the last point it faces the
            // player instead.
            if (currentPoint + 1 < points.GetLength(0))
            {
                transform.LookAt(points[currentPoint + 1]);
            }
            else
            {
                transform.LookAt(destinationPlayer);
            }
            if (nav.isActiveAndEnabled)
            {
                nav.Resume();
            }
            else
            {
                nav.enabled = true;
                nav.Resume();
            }
        }
    }

    /// <summary>
    /// Tank-shell death. The high mesh is forced on so the thrown body is seen in detail. Drag is
    /// cut twentyfold during a 1.5 s flight of twice the shell-to-body vector plus an upward
    /// impulse of 300. Then the body is frozen, the wanted level is raised to 3, the panic starts,
    /// the loot is shown and SetDead runs.
    /// </summary>
    public IEnumerator TakeDamageFromBlow(Vector3 directionBlow)
    {
        highPolyMesh.SetActive(true);
        lowPolyMesh.SetActive(false);
        isNowLowPoly = false;
        isDead = true;
        CurrentState = 6;
        SetCurrentAnimation();
        RemoveFromAim();
        nav.Stop();
        nav.enabled = false;
        rigid.drag /= 20;
        rigid.AddForce(directionBlow*2, ForceMode.Impulse);
        rigid.AddForce(transform.up * 300, ForceMode.Impulse);


        yield return new WaitForSeconds(1.5f);
        rigid.isKinematic = true;
        bodyBoxCollider.enabled = false;

        if (PlayerScript._CurrentStar < 3)
        {
            PlayerScript._CurrentStar = 3;
            destinationPlayer.gameObject.GetComponent<PlayerScript>().SetStars();

        }
        needRun = true;
        PlayerScript.lastPositionCrime = transform.position;
        PlayerScript.lastTimeCrime = Time.time;
        if (bulletMag != null && bulletsMagCount > 0)
        {
            bulletMag.SetActive(true);
        }

        if (pistolForTake != null && isHavePistol)
        {
            pistolForTake.SetActive(true);
            pistol.SetActive(false);
        }

        if (batForTake != null)
        {
            batForTake.SetActive(true);
        }
        StartCoroutine(SetDead());
        nav.enabled = true;
        // Restores the drag divided at the start of the blow. Since the division and the
        // multiplication are both by 20, the value returns to what it was before.
        rigid.drag *= 20;
    }
}
