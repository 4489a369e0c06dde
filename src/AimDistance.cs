/*
 * Data holder for an aim candidate: world position, distance (-1 when unset by the parameterless
 * constructor), and car and police flags.
 */
using UnityEngine;

public class AimDistance
{
    public bool isCar;
    public bool isPolice;
    public Vector3 position3d = new Vector3(0,0,0);
    public float distance = -1;

    public AimDistance(Vector3 pos3d, float dist, bool isCar, bool isPolice)
    {
        position3d = pos3d;
        distance = dist;
        this.isCar = isCar;
        this.isPolice = isPolice;
    }

    public AimDistance()
    {

    }

}
