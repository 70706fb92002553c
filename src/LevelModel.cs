using UnityEngine;

/// <summary>
/// A level's objectives, the limo it needs (0: any) and how many customers of each kind to pick.
/// </summary>
public class LevelModel : MonoBehaviour {

	public string[] objectives = new string[0];
	public int vehicleNeeded;
	public int numTotalCustomersToPick;
	/// <summary>
	/// Stop numbers whose drops count; empty counts drops by customer category instead.
	/// </summary>
	public int[] pickSpecificCustomers = new int[0];
	public int numSingleCustomerType;
	public int numSingleCustomerToPick;
	public int numGroupCustomerType;
	public int numGroupCustomerToPick;
	public int numRoyalCustomerType;
	public int numRoyalCustomerToPick;
	public int numBusinessCustomerType;
	public int numBusinessCustomerToPick;
}
