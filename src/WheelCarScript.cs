using System.Collections;
using UnityEngine;

/// <summary>
/// On each car wheel, under the car's NavMeshAgent. While enabled the wheel spins about its axle
/// (local X) at the agent's speed; CarScript and CarBlow switch it with enabled.
/// </summary>
public class WheelCarScript : MonoBehaviour
{
    public bool _IsFrontWheel;
    public float wheelRadius = 0.35f;
    /// <summary>
    /// Seconds a delayed steer waits.
    /// </summary>
    public float delayTurn = 0.5f;

    private NavMeshAgent nav;
    private Quaternion startLocalRotation;

    void Awake()
    {
        nav = GetComponentInParent<NavMeshAgent>();
        startLocalRotation = transform.localRotation;
    }

    void Update()
    {
        // Degrees per second for a wheel of wheelRadius rolling at the agent's speed.
        transform.Rotate(nav.speed / wheelRadius * 180f / Mathf.PI * Time.deltaTime, 0, 0);
    }

    /// <summary>
    /// Steers the wheel to angle degrees about its vertical axis, at once or after delayTurn.
    /// </summary>
    public void TurnLeftRightWheel(float angle, bool withDelay)
    {
        if (withDelay)
        {
            StartCoroutine(TurnWheelAfterDelay(angle));
        }
        else
        {
            SetWheelAngle(angle);
        }
    }

    private IEnumerator TurnWheelAfterDelay(float angle)
    {
        yield return new WaitForSeconds(delayTurn);
        SetWheelAngle(angle);
    }

    private void SetWheelAngle(float angle)
    {
        transform.localRotation = Quaternion.Euler(0, angle, 0) * startLocalRotation;
    }
}
