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

    /// <summary>
    /// One marker per entry of the tracked list, in its order: PlayerScript refills the list and
    /// calls createRadarObjects at once.
    /// </summary>
    private List<GameObject> markers = new List<GameObject>();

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
        }
        UpdateMarkers();
    }

    protected void LateUpdate()
    {
        UpdateMarkers();
    }

    private void UpdateMarkers()
    {
        List<GameObject> tracked = GetTrackedObjects();
        for (int i = 0; i < markers.Count; i++)
        {
            // A target that is gone (Find found nothing, or it was destroyed) counts as inactive.
            bool shown = IsShown() && tracked[i] != null && tracked[i].activeInHierarchy;
            if (shown)
            {
                markers[i].transform.position = tracked[i].transform.position;
            }
            markers[i].SetActive(shown);
        }
    }
}
