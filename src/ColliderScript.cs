/*
 * Activates and deactivates groups of GameObjects when the object tagged Player enters this
 * trigger, and can undo the change when it leaves. Entering turns objectStart and every
 * objectListStart entry on and every objectListOff entry off. Leaving reverses each of those
 * changes, but only when canBeDisenabled is set.
 */
using UnityEngine;

public class ColliderScript : MonoBehaviour {
    /// <summary>
    /// Set by the first player entry and cleared only by an exit with canBeDisenabled set, so
    /// without that flag the trigger fires once.
    /// </summary>
    bool isTriggered;
	public GameObject objectStart; //объект который хотим включить
	public GameObject[] objectListStart;
	public GameObject[] objectListOff;
    public bool canBeDisenabled;

    void OnTriggerEnter(Collider other)
	{
        if(!isTriggered)
        {
            if(other.gameObject.tag == "Player")
            {
                if(objectStart != null)
                {
			        objectStart.SetActive(true);
                }
                if(objectListStart != null)
                {
                    foreach (GameObject gs in objectListStart) 
                    {
                        gs.SetActive(true);
                    }
                }
                if(objectListOff != null)
                {
                    foreach (GameObject gs in objectListOff) 
                    {
                        gs.SetActive(false);
                    }
                }
			    isTriggered = true;
            }
		}
    }


	void OnTriggerExit(Collider other)
	{
            if(canBeDisenabled && other.gameObject.tag == "Player")
            {
                if(objectStart != null)
                {
			        objectStart.SetActive(false); 
                }
                if(objectListStart != null)
                {
                    foreach (GameObject gs in objectListStart) 
                    {
                        gs.SetActive(false);
                    }
                }
                if(objectListOff != null)
                {
                    foreach (GameObject gs in objectListOff) 
                    {
                        gs.SetActive(true);
                    }
                }
			    isTriggered = false;
            }
	}
}
