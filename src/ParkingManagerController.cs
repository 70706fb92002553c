/*
 * Turns a trigger zone into a timed parking spot. While the car tagged MyCar stays inside, a fill
 * image grows, and once it is full the zone reports either a reached stop with its number or a
 * reached destination. Leaving the zone resets the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingManagerController : MonoBehaviour {

	private bool startFilling;
	private bool once;
	public bool isParked;
	public bool isStop;
	public Image parkingFill;

	void Start () {
		isParked = false;
		startFilling = false;
	}

	void Update () {
	
	}

	void OnTriggerEnter (Collider collider) {
		if (collider.gameObject.transform.tag.Equals ("MyCar")) {
			parkingFill.gameObject.SetActive (true);
			startFilling = true;
			parkingFill.fillAmount = 0.0f;
		}
	}

	void OnTriggerStay (Collider collider) {
		if (collider.gameObject.transform.tag.Equals ("MyCar")) {
			if (parkingFill.fillAmount < 1.0f) {
				// Grows by 0.3 per second, so an uninterrupted stay takes about 3.3 seconds to
				// fill.
				parkingFill.fillAmount += 0.3f * Time.deltaTime;
			} else {
				parkingFill.gameObject.SetActive (false);
				// Fires once: each handler hides this zone (CustomerReached the stops, ParkingComplete
				// the destinations), and an inactive zone gets no more trigger steps.
				if (isStop) {
					// The stop number comes from the StopModel on this zone or one of its parents.
					LevelDelegates.Instance.fireReachedCustomer (gameObject.GetComponentInParent<StopModel> ().num);
				} else {
					LevelDelegates.Instance.fireReachedDestination ();
				}
			}
		}
	}

	void OnTriggerExit (Collider collider) {
		if (collider.gameObject.transform.tag.Equals ("MyCar")) {
			parkingFill.gameObject.SetActive (false);
			startFilling = false;
			parkingFill.fillAmount = 0.0f;
		}
	}

	void LevelComplete () {
		Destroy (gameObject);
	}
}
