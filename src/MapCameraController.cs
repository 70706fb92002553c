/*
 * Switches the map camera every frame between two views. While the map is touched it shows full
 * screen; otherwise it is a small corner view that follows the player's vehicle from 650 units
 * above, clamped to the map's edges. The touch state comes from the MapTouchOn delegate and the
 * target from VehicleHasSet. Its Start also begins level setup through MapCameraInitiated.
 */
using UnityEngine;

public class MapCameraController : MonoBehaviour {

	private Transform target;
	private bool hasTargetSet = false;
	private bool touchOn = false;
	private bool isZoom = false;

	void Start () {
		VehicleDelegates.Instance.VehicleHasSet += VehicleSet;
		GameDelegates.Instance.MapCameraInitiated();
		GameDelegates.Instance.MapTouchOn += MapTouchStart;
	}
	
	/// <summary>
	/// LateUpdate is used so the follow reads the vehicle's position after it has moved this frame.
	/// </summary>
	void LateUpdate () {
		if (touchOn) {
			isZoom = true;
			updateCameraParameters(-409f, 1217f, -40.4f, 930f, 0f, 0f, 1f, 1f);
		}
		if (!touchOn) {
			isZoom = false;
			// Corner view: the viewport starts 2.6% from the left and 63% up and is 16% wide and
			// 18% tall. This fixed position holds until a target is set.
			updateCameraParameters(-1050f, 1217f, -912f, 200f, 0.026f, 0.63f, 0.16f, 0.18f);
		}
		if(hasTargetSet && !isZoom){
			// The follow keeps x within -1050 to 48 and z within -1005 to 912.
			gameObject.transform.position = new Vector3(target.position.x, target.position.y + 650, target.position.z);
			// right area value
			if(transform.position.x > 48f){
				transform.position = new Vector3(48f, transform.position.y, transform.position.z);
			}
			// left area value
			if(transform.position.x < -1050f){
				transform.position = new Vector3(-1050f, transform.position.y, transform.position.z);
			}
			// bottom area value
			if(transform.position.z > 912f){
				transform.position = new Vector3(transform.position.x, transform.position.y, 912f);
			}
			// top area value
			if(transform.position.z < -1005f){
				transform.position = new Vector3(transform.position.x, transform.position.y, -1005f);
			}
		}
	}

	public void MapTouchStart (bool flag) {
		touchOn = flag;
	}

	public void MapTouchEnd () {
		touchOn = false;
	}

	private void updateCameraParameters(float posX, float posY, float posZ, float orthSize, float rectX, float rectY, float rectWidth, float rectHeight) {
		gameObject.transform.position = new Vector3 (posX, posY, posZ);
		Camera cam = gameObject.GetComponent<Camera> ();
		cam.orthographicSize = orthSize;
		cam.rect = new Rect (rectX, rectY, rectWidth, rectHeight);
	}

	void VehicleSet (GameObject go) {
		target = go.transform;
		hasTargetSet = true;
	}
}
