/*
 * Squashes and stretches the target each frame. X and Y scale move in opposite directions between
 * 0.8 and 1.2, and Z scale is set to 0.
 */
using UnityEngine;

public class SpriteMaskExample06Scaller : MonoBehaviour {
	
	public Transform target;
	
	void Update () {
		
		float scale = 0.2f * Mathf.Sin(Time.time);
		target.localScale = new Vector3(1 - scale, 1 + scale, 0);
	}
}
