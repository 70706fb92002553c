/*
 * Pressing this object's collider enlarges the map, and releasing it shrinks the map again.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {

	public GameObject cam;

	void OnMouseDown () {
		GameDelegates.Instance.MapTouchOn (true);
	}

	void OnMouseUp () {
		GameDelegates.Instance.MapTouchOn (false);
	}
}
