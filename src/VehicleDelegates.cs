using UnityEngine;

/// <summary>
/// Vehicle events of the GamePlay scene: vehicle set, vehicle stopped or released, cut-scene shown.
/// </summary>
public class VehicleDelegates : MonoBehaviour {

	public static VehicleDelegates Instance;

	public delegate void VehicleHasSetDelegate (GameObject vehicleGO);
	public VehicleHasSetDelegate VehicleHasSet;
	public delegate void StopVehicleDelegate (bool flag);
	public StopVehicleDelegate StopVehicle;
	public delegate void ShowCutSceneDelegate (string customer);
	public ShowCutSceneDelegate ShowCutScene;

	void Awake () {
		Instance = this;
	}

	public void fireVehicleSetEvent (GameObject vehicleGO) {
		if (VehicleHasSet != null) {
			VehicleHasSet (vehicleGO);
		}
	}
}
