/*
 * Turns every clockwise transform by +10 degrees per second about Z each frame and every
 * counterclockwise transform by the same amount the other way.
 */
using UnityEngine;

public class SpriteMaskExample06Rotator : MonoBehaviour {
	
	public Transform[] clockwise;
	public Transform[] counterclockwise;
	
	void Update () {
		
		float rotate = Time.deltaTime * 10;
		for (int i = 0; i < clockwise.Length; i++) {
			clockwise[i].Rotate(0, 0, rotate);
		}
		for (int i = 0; i < counterclockwise.Length; i++) {
			counterclockwise[i].Rotate(0, 0, -rotate);
		}
	}
}
