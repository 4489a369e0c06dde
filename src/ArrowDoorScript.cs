/*
 * While targetFunalDoor is rendered by any camera, this blinks targetArrowImage on a 0.9-second
 * cycle. The arrow is hidden for the first 0.4 seconds of each cycle and shown for the rest,
 * turned to face away from mainCamera while shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowDoorScript : MonoBehaviour
{
    public Renderer targetFunalDoor;
    public Renderer targetArrowImage;
    public RectTransform gameCanvas;
    public Camera mainCamera;

    private bool isVisible = true;
    private float upperCoef = -4.5f;

    void Update()
    {
        if (targetFunalDoor.isVisible)
        {
            if ((Time.fixedTime % 0.9) < 0.4)
            {
                targetArrowImage.enabled = false;
            }
            else
            {
                targetArrowImage.enabled = true;
                if (mainCamera)
                {
                    targetArrowImage.transform.LookAt(2 * targetArrowImage.transform.position - mainCamera.transform.position);
                }
            }
        }
    }
}
