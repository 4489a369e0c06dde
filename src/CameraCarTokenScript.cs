/*
 * After every Update, copies the shared static tokenTransform's position and rotation onto this
 * object, whenever one is set.
 */
using UnityEngine;

public class CameraCarTokenScript : MonoBehaviour
{
    public static Transform tokenTransform = null;

    void LateUpdate()
    {
        if (tokenTransform)
        {
            transform.position = tokenTransform.position;
            transform.rotation = tokenTransform.rotation;
        }
    }
}
