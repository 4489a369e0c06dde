/*
 * Every 0.1 seconds this turns a screen arrow about its z axis so it points from the screen centre
 * toward the tracked target, as seen by the player's child camera. It switches to the first active
 * target when the current one is inactive, and stops updating once the shared static
 * currentWayPoint reaches the target count.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    Vector3 dir;
    float angle;

    public GameObject arrow;
    public GameObject[] target;
    public GameObject player;

    private float angleRot;
    private Vector3 targetPos;
    private Vector3 screenMiddle;
    private float time;

    private int currentTarget = 0;

    public static int currentWayPoint = 0;

    void Update()
    {
        if (target == null || player == null || arrow == null || (time + 0.1f < Time.time) == false || currentWayPoint >= target.Length)
        {
            return;
        }

        // If no target is active, currentTarget keeps its inactive index and the arrow still
        // points at it.
        if (target[currentTarget].activeSelf == false)
        {
            for (int i = 0; i < target.Length; i++)
            {
                if (target[i].activeSelf == true)
                {
                    currentTarget = i;
                    break;
                }
            }
        }

        targetPos = player.GetComponentInChildren<Camera>().WorldToScreenPoint(target[currentTarget].transform.position);
        screenMiddle = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        // A negative z means the target is behind the camera, where screen coordinates come out
        // mirrored, so the offset is flipped. Atan2 of (dx, dy) is the angle clockwise from up: a
        // target straight to the right gives 90, and the z rotation of -90 points the arrow right.
        if (targetPos.z >= 0)
            angleRot = Mathf.Atan2(targetPos.x - screenMiddle.x, targetPos.y - screenMiddle.y) * 180 / Mathf.PI;
        else
            angleRot = Mathf.Atan2(-targetPos.x + screenMiddle.x, -targetPos.y + screenMiddle.y) * 180 / Mathf.PI;            

        arrow.transform.eulerAngles = new Vector3(0, 0, -angleRot);
        time = Time.time;
    }
}
