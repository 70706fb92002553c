using UnityEngine;

/// <summary>
/// A stop's one-based number and the limo its customer needs.
/// </summary>
public class StopModel : MonoBehaviour {

	public int num;
	public int vehicleNeeded;
}
