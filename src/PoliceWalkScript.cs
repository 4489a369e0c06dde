using System.Collections;
using UnityEngine;

public class PoliceWalkScript : MonoBehaviour
{
    public static bool _IsPoliceLaunchedFromCar = false;
    public static bool _IsStartCatch = false;
    public static bool _IsStartShootingTrigger = false;

    public bool isDead;
    public int currentHealth = 100;
    public float distanceStartShoot = 25f;
    public float distance;

    /// <summary>
    /// The pistol's bullet, tagged "BulletPolice", a child of the pistol under this officer. Its
    /// trigger must reach the player within 2/3 of distanceStartShoot ahead, since it is only shown.
    /// </summary>
    public GameObject bullet;

    private Animator anim;
    private NavMeshAgent nav;
    private Transform destinationPlayer;
    private Rigidbody rigid;
    private BoxCollider bodyBoxCollider;
    private AudioSource shootAudio;

    private AimDistance lastAimCoordinate = new AimDistance();

    private int startHealth = 100;
    private bool isShooting;
    private float time1;

    void Awake()
    {
        anim = GetComponent<Animator>();
        nav = GetComponent<NavMeshAgent>();
        rigid = GetComponent<Rigidbody>();
        bodyBoxCollider = GetComponent<BoxCollider>();
        shootAudio = GetComponent<AudioSource>();
        startHealth = currentHealth;
    }

    /// <summary>
    /// An officer let out again (or revived by LaunchBackPoliceManInCar) comes with full health.
    /// </summary>
    void OnEnable()
    {
        if (!isDead)
        {
            currentHealth = startHealth;
            bodyBoxCollider.enabled = true;
            isShooting = false;
            bullet.SetActive(false);
        }
    }

    void Start()
    {
        destinationPlayer = GameObject.Find("MainPlayer").transform;
    }

    void Update()
    {
        if (isDead || PlayerScript._IsDead)
        {
            return;
        }

        // Same 0.15 s tick as WalkinPersonScript.
        if (time1 + 0.15f < Time.time)
        {
            time1 = Time.time;
            distance = Vector3.Distance(transform.position, destinationPlayer.position);

            if (!isShooting)
            {
                if (_IsStartCatch)
                {
                    // Shoots within 2/3 of distanceStartShoot, else runs at the player.
                    if (distance < distanceStartShoot * 2 / 3)
                    {
                        nav.Stop();
                        transform.LookAt(destinationPlayer.position +
                                         new Vector3(0, transform.position.y - destinationPlayer.position.y, 0));
                        StartCoroutine(SetShoot());
                    }
                    else
                    {
                        SetAnimation("Run");
                        nav.destination = destinationPlayer.position;
                        nav.Resume();
                    }
                }
                else
                {
                    SetAnimation("Idle");
                    nav.Stop();
                }
            }

            // The aimed shot: the player's aim equals the position recorded when the aim search
            // touched this officer.
            if (PlayerScript._WeaponState > 1 && PlayerScript._IsJabStrikeShootNow && PlayerScript.AimCoordinate.position3d == lastAimCoordinate.position3d && PlayerScript.AimCoordinate.distance > 0)
            {
                PlayerScript._IsJabStrikeShootNow = false;
                currentHealth = -300;
                TakeDead();
            }
        }
    }

    private void SetAnimation(string state)
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName(state))
        {
            anim.SetTrigger(state);
        }
    }

    private IEnumerator SetShoot()
    {
        isShooting = true;
        _IsStartShootingTrigger = true;
        PlayerScript._IsPoliceSuround = true;
        anim.SetTrigger("Shoot");
        yield return new WaitForSeconds(0.2f);
        // The bullet is shown for 0.25 s; its trigger hits the player in front.
        bullet.SetActive(true);
        shootAudio.Play();
        yield return new WaitForSeconds(0.25f);
        bullet.SetActive(false);
        yield return new WaitForSeconds(1.4f);
        isShooting = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Trigger messages reach a disabled script too: until it is switched on, the strikes are
        // the pedestrian's beside it.
        if (isDead || !enabled)
        {
            return;
        }
        if (other.gameObject.tag == "Player")
        {
            // Only the player's strike sphere while a strike is flagged; one strike hurts one body.
            if (PlayerScript._IsJabStrikeShootNow && other.ToString().Contains("SphereCollider"))
            {
                PlayerScript._IsJabStrikeShootNow = false;
                currentHealth -= 35 * (PlayerScript._WeaponState + 1) * PlayerScript._HandStrikePowerMulty;
                if (currentHealth <= 0)
                {
                    TakeDead();
                }
            }
        }
        else if (other.gameObject.tag == "BulletPlayer")
        {
            // Bullets only register aim candidates; the hit comes from the aim match in Update.
            if (!PlayerScript._IsCarControll && PlayerScript._IsFindingAimForShoot)
            {
                if (GetComponentInChildren<Renderer>().isVisible)
                {
                    lastAimCoordinate = new AimDistance(transform.position, distance, false, true);
                    PlayerScript.AimCoordinateList.Add(lastAimCoordinate);
                }
            }
        }
    }

    public void AccidentByCar(int damage, Vector3 directImpulse)
    {
        currentHealth -= damage;
        rigid.AddForce(directImpulse, ForceMode.Impulse);
        if (!isDead && currentHealth <= 0)
        {
            TakeDead();
        }
    }

    public void TakeDead()
    {
        isDead = true;
        anim.SetTrigger("Dead");
        nav.Stop();
        bodyBoxCollider.enabled = false;
    }
}
