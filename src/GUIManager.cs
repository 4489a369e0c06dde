/*
 * Draws MiniMapTexture through MiniMapMaterial into a 256 by 256 square at the top-left, on
 * repaint events only.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {

	public RenderTexture MiniMapTexture;
	public Material MiniMapMaterial;
	private float offset;
	
	void Awake () {
		offset = 10;
	}
	
	void OnGUI () {
		if (Event.current.type.Equals(EventType.Repaint)) {
			Graphics.DrawTexture(new Rect(0,0,256,256), MiniMapTexture, MiniMapMaterial);
		}
	}
	
}
