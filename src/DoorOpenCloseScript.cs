/*
 * Rotates this object between closed and open local rotations. OpenDoor and CloseDoor start
 * moveDoor toward Euler (270, 0, 60) or (270, 0, 0), and moveDoor updates the shared static flags
 * on arrival.
 */
using UnityEngine;
using System.Collections;

public class DoorOpenCloseScript : MonoBehaviour
{

    /// <summary>
    /// Static, so all doors share one doorStatus and one isMoving value.
    /// </summary>
    public static bool doorStatus;
    public static bool isMoving = true;

    private float doorCloseAngle = 0.0f;
    private float doorOpenAngle = 60.0f;
    private float doorAnimSpeed = 100.0f;

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenDoor()
    {
        doorStatus = false;
        StartCoroutine(moveDoor(Quaternion.Euler(270, 0, doorOpenAngle)));
    }

    public void CloseDoor()
    {
        doorStatus = true;

        StartCoroutine(moveDoor(Quaternion.Euler(270, 0, doorCloseAngle)));
    }

    public IEnumerator moveDoor(Quaternion dest)
    {
        isMoving = true;
        while (Quaternion.Angle(transform.localRotation, dest) > 0)
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, dest, Time.deltaTime * doorAnimSpeed);
            yield return new WaitForEndOfFrame();
        }
        // doorStatus ends true after opening and false after closing, because each starter sets
        // the opposite value and this line flips it.
        doorStatus = !doorStatus;
        isMoving = false;

        yield return null;
    }
}
