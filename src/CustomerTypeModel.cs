using UnityEngine;

/// <summary>
/// The customer waiting at a stop: the first set flag of isBoy to isBusiness names the cut-scene,
/// and isCustomer, isGroup, isRoyal and isBusiness set the pay.
/// </summary>
public class CustomerTypeModel : MonoBehaviour {

	public bool isBoy;
	public bool isGirl;
	public bool isWoman;
	public bool isMan;
	public bool isRoyalLady;
	public bool isRoyalMan;
	public bool is3Group;
	public bool is5Group;
	public bool is7Group;
	public bool isBusiness;
	public bool isCustomer;
	public bool isGroup;
	public bool isRoyal;
}
