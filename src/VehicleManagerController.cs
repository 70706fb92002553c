using UnityEngine;

/// <summary>
/// Activates the chosen limo once the level is set, stops and releases it, and shows the customer's
/// cut-scene while the customer is picked.
/// </summary>
public class VehicleManagerController : MonoBehaviour {

	private GameObject currentVehicleGO;
	private GameObject currentCutSceneGO;
	public GameObject[] vehicles;
	public GameObject cutScenes;

	void Start () {
		LevelDelegates.Instance.LevelHasSet += new LevelDelegates.LevelHasSetDelegate (GetCurrentVehicle);
		VehicleDelegates.Instance.StopVehicle += new VehicleDelegates.StopVehicleDelegate (StopVehicle);
		VehicleDelegates.Instance.ShowCutScene += new VehicleDelegates.ShowCutSceneDelegate (ShowCutScene);
		LevelDelegates.Instance.PickedCustomer += new LevelDelegates.UserPickedCustomer (HideCutScene);
	}

	/// <summary>
	/// vehicles holds limo 1 to 5 in order; only the one stored as CurrentLimo stays active.
	/// </summary>
	void GetCurrentVehicle (GameObject levelGO) {
		int currentLimo = PlayerPrefs.GetInt ("CurrentLimo", 1);
		for (int i = 0; i < vehicles.Length; i++) {
			if (i + 1 == currentLimo) {
				currentVehicleGO = vehicles [i];
				currentVehicleGO.SetActive (true);
			} else {
				vehicles [i].SetActive (false);
			}
		}
		VehicleDelegates.Instance.fireVehicleSetEvent (currentVehicleGO);
	}

	void StopVehicle (bool flag) {
		currentVehicleGO.GetComponent<Rigidbody> ().isKinematic = flag;
	}

	/// <summary>
	/// Hides the main camera's view object, which LevelManagerController.CustomerPickedDelay shows
	/// again when the cut-scene ends.
	/// </summary>
	void ShowCutScene (string customer) {
		currentCutSceneGO = cutScenes.transform.FindChild (customer).gameObject;
		currentCutSceneGO.SetActive (true);
		GameObject.FindGameObjectWithTag ("MainCamera").transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
	}

	void HideCutScene (int stopNum) {
		currentCutSceneGO.SetActive (false);
	}
}
