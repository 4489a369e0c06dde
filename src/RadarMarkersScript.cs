using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The code RadarScript and RadarCarScript share: one marker per tracked object, standing at its
/// position each frame and hidden while the object is inactive or the radar is not shown.
/// </summary>
public abstract class RadarMarkersScript : MonoBehaviour
{
    /// <summary>
    /// Copied for each marker; without it a blank object stands in.
    /// </summary>
    public GameObject markerPrefab;

    private List<GameObject> markers = new List<GameObject>();
    private List<GameObject> markerTargets = new List<GameObject>();

    /// <summary>
    /// The static list of the derived class, which PlayerScript fills.
    /// </summary>
    protected abstract List<GameObject> GetTrackedObjects();

    protected virtual bool IsShown()
    {
        return true;
    }

    public void createRadarObjects()
    {
        foreach (GameObject marker in markers)
        {
            Destroy(marker);
        }
        markers.Clear();
        markerTargets.Clear();

        foreach (GameObject tracked in GetTrackedObjects())
        {
            GameObject marker;
            if (markerPrefab != null)
            {
                marker = (GameObject)Instantiate(markerPrefab, transform.position, Quaternion.identity);
            }
            else
            {
                marker = new GameObject("RadarMarker");
            }
            markers.Add(marker);
            markerTargets.Add(tracked);
        }
        UpdateMarkers();
    }

    protected void LateUpdate()
    {
        UpdateMarkers();
    }

    private void UpdateMarkers()
    {
        for (int i = 0; i < markers.Count; i++)
        {
            // A target that is gone (Find found nothing, or it was destroyed) counts as inactive.
            if (IsShown() && markerTargets[i] != null && markerTargets[i].activeInHierarchy)
            {
                markers[i].transform.position = markerTargets[i].transform.position;
                if (!markers[i].activeSelf)
                {
                    markers[i].SetActive(true);
                }
            }
            else if (markers[i].activeSelf)
            {
                markers[i].SetActive(false);
            }
        }
    }
}
