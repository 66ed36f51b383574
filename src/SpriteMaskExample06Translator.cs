using UnityEngine;

/// <summary>
/// Swings the target around its starting local position. The offset is sin(time) times (max - min),
/// so only that difference matters. Because the position is set from a Vector2, Z becomes 0.
/// </summary>
public class SpriteMaskExample06Translator : MonoBehaviour {
	
	public Transform target;
	
	public Vector2 min;
	public Vector2 max;
	private Vector2 basePosition;
	private Vector2 deltaPosition;
	
	void Start () {
		
		basePosition = target.localPosition;
		deltaPosition = max - min;
	}
	
	void Update () {
		
		float offset = Mathf.Sin(Time.time);
		Vector2 position = deltaPosition;
		position.Scale(new Vector2(offset, offset));
		target.localPosition = basePosition + position;
	}
}
