/*
 * Runs one zombie on a NavMeshAgent: it idles and wanders, chases a player it sees or stands next
 * to, attacks in melee, or walks to and eats a body tagged as dead. The state lives in
 * playerChase, wandering and eatingBodie plus matching Animator bools, and each state method sets
 * them together, so one call switches state. Update finds a target when it has none, rechecks
 * sight every playerSearchInterval, then runs the chase, attack, eating and wandering steps.
 * Damage lowers hp and, at zero or below, shuts the zombie down and schedules its removal.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(NavMeshAgent))]
public class ZombieScript : MonoBehaviour
{
    public bool canRun = false;
    public bool eatBodies = false;
    public float hp = 100f;
    public float damage = 20.25f;
    public float bodieRemovalTime = 10f;
    public float moveSpeed = 2f;
    /// <summary>
    /// Half-angle in degrees of the sight cone around zombieHead.forward.
    /// </summary>
    public float fieldOfView = 45f;
    public float viewDistance = 5f;
    public float playerSearchInterval = 1.0f;
    /// <summary>
    /// Range in seconds that a sighting keeps the chase going, picked anew at each sighting.
    /// </summary>
    public float minChase = 5f;
    public float maxChase = 10f;
    public float minWander = 5f;
    public float maxWander = 20f;

    /// <summary>
    /// Zombies alive now: one more when a zombie starts, one less when it dies.
    /// </summary>
    public static int _CurrentZombieCount = 0;

    public string playerTag = "Player";
    public string bodiesTag = "DeadPlayer";

    /// <summary>
    /// Indexed by the state methods: 0 idle, 1 chase, 2 wander, 3 eating (looped).
    /// </summary>
    public AudioClip[] audioClips = new AudioClip[4];
    public Transform zombieHead;
    public LayerMask checkLayers;

    /// <summary>
    /// chasePlayer, gotoLastKnown, stopChase, resetZombie, startEating and followBodie each set all
    /// three of these flags.
    /// </summary>
    private bool playerChase = false;
    private bool wandering = false;
    private bool eatingBodie = false;
    private NavMeshAgent agent;
    private Animator Anim;
    private Transform player;
    private Transform wanderManager;
    private AudioSource SNDSource;
    /// <summary>
    /// The timers start in the past, so the first sight check happens on the first Update that gets
    /// past the target lookup.
    /// </summary>
    private float nextCheckTime = -10f;
    private float chaseEndTime = -10f;
    private float nextWanderTime = -10f;
    /// <summary>
    /// Where chasePlayer last saw the target; gotoLastKnown walks there when a chase times out.
    /// </summary>
    private Vector3 lastKnownPos = Vector3.zero;

    /// <summary>
    /// An object tagged wanderManager must exist, or reading its transform throws; zombieHead needs
    /// the AudioSource that playSound uses.
    /// </summary>
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        Anim = GetComponent<Animator>();
        SNDSource = zombieHead.GetComponent<AudioSource>();
        wanderManager = GameObject.FindWithTag("wanderManager").transform;
        agent.speed = moveSpeed;
        // Acceleration scales with speed (2 gives 80) and the turn rate is set very high, so the
        // agent starts and turns almost at once.
        agent.acceleration = moveSpeed * 40f;
        agent.angularSpeed = 999f;

        resetZombie();
        _CurrentZombieCount++;
    }

    void Update()
    {
        if (Anim.GetCurrentAnimatorStateInfo(0).IsName("Spawn")) { return; }

        // With no target, a former eating target is dropped first, then the player is preferred
        // over a body.
        if (player == null) 
        {
            if (eatingBodie) { resetZombie(); }
            GameObject playerObject = GameObject.FindWithTag(playerTag);
            GameObject body = GameObject.FindWithTag(bodiesTag);
            // A player object whose name contains Clone is not taken as a target; if no body is
            // chosen instead, that object is destroyed.
            if (playerObject != null && playerObject.name.Contains("Clone") == false) 
            {
                player = playerObject.transform;
            }
            else if (eatBodies == true && body != null) 
            {
                player = body.transform;
                eatingBodie = true;
                followBodie();
            }
            else 
            {
                doWanderFunctions();
                if (playerObject != null && playerObject.name.Contains("Clone"))
                {
                    Destroy(playerObject);
                }
                return;
            }
        }
        if (Time.time > nextCheckTime)
        {
            checkView();
            nextCheckTime = Time.time + playerSearchInterval;
        }

        if (eatingBodie == false)
        {
            // When the chase time runs out, the zombie heads to lastKnownPos instead of following
            // the target.
            if (playerChase == true && Anim.GetBool("isChasing") == true)
            {
                if (Time.time > chaseEndTime)
                {
                    gotoLastKnown();
                }
                else
                {
                    chasePlayer();
                }
            }

            AnimatorStateInfo stateInfo = Anim.GetCurrentAnimatorStateInfo(0);
            // Reaching the path end during a chase fires the attack animation and clears the chase
            // flag, so this fires once per approach.
            if (stateInfo.IsName("Attack") == false && playerChase == true && reachedPathEnd() == true)
            {
                Anim.SetTrigger("doAttack");
                Anim.SetBool("isIdle", false);
                Anim.SetBool("isChasing", false);
                playerChase = false;
            }

            // After 30% of the attack clip, each frame retargets and calls Attack, which sends
            // damage each time the target is within melee range.
            if (stateInfo.IsName("Attack") == true && stateInfo.normalizedTime > 0.3f)
            {
                chasePlayer();
                Attack();
            }
        }
        else
        {
            if (reachedPathEnd() == true)
            {
                startEating();
            }
            else
            {
                followBodie();
            }
        }

        // gotoLastKnown and resetZombie set wandering, so arriving at the last known point resets
        // the zombie to idle. A new wander point is requested once nextWanderTime has passed.
        if (wandering == true)
        {
            if (reachedPathEnd() == true)
            {
                resetZombie();
            }
            if (Time.time > nextWanderTime)
            {
                wanderManager.SendMessage("getNewPos", this.gameObject, SendMessageOptions.RequireReceiver);
            }
        }
    }

    /// <summary>
    /// The target may be a body; only a ray hit on a collider tagged playerTag counts as a
    /// sighting.
    /// </summary>
    void checkView()
    {
        RaycastHit hit = new RaycastHit();
        Vector3 enemyDirection = player.position - zombieHead.position;

        if (Vector3.Angle(enemyDirection, zombieHead.forward) < fieldOfView)
        {
            // The ray stops at the first collider in checkLayers within viewDistance, so a wall in
            // front hides the player.
            if (Physics.Raycast(zombieHead.position, enemyDirection, out hit, viewDistance, checkLayers))
            {
                if (hit.collider.tag == playerTag)
                {
                    chasePlayer();
                    chaseEndTime = Time.time + Random.Range(minChase, maxChase);
                }
            }
        }
        else
        {
            // Outside the cone, a target within melee range is still noticed.
            if (meleeDistance() == true)
            {
                chasePlayer();
                chaseEndTime = Time.time + Random.Range(minChase, maxChase);
            }
        }
    }

    void gotoLastKnown()
    {
        Anim.SetBool("isChasing", true);
        if (canRun == true) { Anim.SetBool("isRunning", true); }
        Anim.SetBool("isIdle", false);
        playerChase = true;
        agent.SetDestination(lastKnownPos);
        agent.Resume();
        wandering = true;
        eatingBodie = false;
    }

    /// <summary>
    /// Also records the target position as lastKnownPos. It is called every frame while chasing,
    /// which keeps the agent's destination current.
    /// </summary>
    void chasePlayer()
    {
        Anim.SetBool("isChasing", true);
        if (canRun == true) { Anim.SetBool("isRunning", true); }
        Anim.SetBool("isIdle", false);
        playerChase = true;
        agent.SetDestination(player.position);
        lastKnownPos = player.position;
        agent.Resume();
        wandering = false;
        eatingBodie = false;

        playSound(audioClips[1], false, false, true, true);
    }

    void stopChase()
    {
        Anim.SetBool("isChasing", false);
        if (canRun == true) { Anim.SetBool("isRunning", false); }
        Anim.SetBool("isIdle", true);
        playerChase = false;
        agent.Stop();
        wandering = false;
        eatingBodie = false;
    }

    /// <summary>
    /// Idle state: stops the agent but sets wandering, so the wander timer can send it off again.
    /// </summary>
    void resetZombie()
    {
        Anim.SetBool("isIdle", true);
        Anim.SetBool("isChasing", false);
        Anim.SetBool("isEating", false);
        if (canRun == true) { Anim.SetBool("isRunning", false); }
        playerChase = false;
        agent.Stop();
        wandering = true;
        eatingBodie = false;
        playSound(audioClips[0], false, false, true, true);
    }

    /// <summary>
    /// The destination is set to the body and the agent stopped at once; the eating sound loops
    /// from a random point.
    /// </summary>
    void startEating()
    {
        Anim.SetBool("isChasing", false);
        if (canRun == true) { Anim.SetBool("isRunning", false); }
        Anim.SetBool("isIdle", false);
        Anim.SetBool("isEating", true);
        playerChase = false;
        agent.SetDestination(player.position);
        agent.Stop();
        wandering = false;
        eatingBodie = true;
        playSound(audioClips[3], true, true, false, true);
    }

    /// <summary>
    /// Moves toward the body with the chase animation and silences any current sound.
    /// </summary>
    void followBodie()
    {
        Anim.SetBool("isChasing", true);
        if (canRun == true) { Anim.SetBool("isRunning", true); }
        Anim.SetBool("isIdle", false);
        Anim.SetBool("isEating", false);
        playerChase = false;
        agent.SetDestination(player.position);
        agent.Resume();

        wandering = false;
        eatingBodie = true;
        SNDSource.Stop();
    }

    /// <summary>
    /// Takes a new wander destination and sets the next request a random 5 to 20 seconds later with
    /// the default range.
    /// </summary>
    void setNewWanderPos(Vector3 targetPos)
    {
        Anim.SetBool("isIdle", false);
        Anim.SetBool("isChasing", true);
        if (canRun == true) { Anim.SetBool("isRunning", true); }
        playerChase = false;
        agent.SetDestination(targetPos);
        agent.Resume();
        nextWanderTime = Time.time + Random.Range(minWander, maxWander);

        playSound(audioClips[2], false, false, true, true);
    }

    /// <summary>
    /// When checkSameClip and isPlayingCheck are both set, as most callers do, a clip that is
    /// already assigned is never restarted, whether or not it is still playing; only a different
    /// clip starts.
    /// </summary>
    void playSound(AudioClip sound, bool loop, bool randomStart = false, bool checkSameClip = false, bool isPlayingCheck = false)
    {
        if (checkSameClip == true && SNDSource.clip == sound && SNDSource.isPlaying == false) { return; }
        if (isPlayingCheck == true && SNDSource.clip == sound && SNDSource.isPlaying == true) { return; }
        SNDSource.clip = sound;
        SNDSource.loop = loop;
        if (randomStart)
        {
            SNDSource.time = Random.Range(0f, sound.length);
        }
        SNDSource.Play();
    }

    void doWanderFunctions()
    {
        if (wandering == true)
        {
            if (reachedPathEnd() == true)
            {
                resetZombie();
            }
            if (Time.time > nextWanderTime)
            {
                wanderManager.SendMessage("getNewPos", this.gameObject, SendMessageOptions.RequireReceiver);
            }
        }
    }

    /// <summary>
    /// Within 1.2 units, this turns partly toward the agent destination and sends Damage, with this
    /// transform, to the target.
    /// </summary>
    void Attack()
    {
        if (meleeDistance() == false) { return; }
        agent.updateRotation = false;
        // Slerp by 7 × deltaTime turns a fraction of the way each frame, about 12% at 60 frames
        // per second.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(agent.destination - transform.position, transform.up), 7f * Time.deltaTime);
        agent.updateRotation = true;
        player.SendMessage("Damage", transform, SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// Any hit on a zombie that has a target restarts the chase toward it.
    /// </summary>
    void Damage(float dmg)
    {
        hp -= dmg;
        if (player != null)
        {
            chasePlayer();
        }
        // On death the tag is cleared and the counts are updated. ActivateR is broadcast to this
        // object and its children, animation, navigation and collider are switched off, and the
        // object is destroyed after bodieRemovalTime seconds.
        if (hp < 0 || hp == 0)
        {
            this.tag = "Untagged";
            _CurrentZombieCount--;
            ZombieZoneScript._ZombieKilledInZoneCount++;
            this.BroadcastMessage("ActivateR", SendMessageOptions.RequireReceiver);
            this.Anim.enabled = false;
            this.agent.enabled = false;
            GetComponent<Collider>().enabled = false;
            Destroy(this.gameObject, bodieRemovalTime);
            this.enabled = false;
        }
    }

    /// <summary>
    /// A car running the zombie over: the damage is taken as a hit.
    /// </summary>
    public void AccidentByCar(int damage)
    {
        Damage(damage);
    }

    /// <summary>
    /// True once no path is pending and the remaining distance is within stoppingDistance, whether
    /// or not the agent is still moving.
    /// </summary>
    bool reachedPathEnd()
    {
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    return true;
                }
                return true;
            }
        }
        return false;
    }

    bool meleeDistance()
    {
        if (Vector3.Distance(transform.position, player.position) < 1.2f) { return true; }
        return false;
    }
}
