/*
 * Runs a level of the pick-up-and-drop game: it activates the saved level, reacts to the car
 * reaching a stop, carrying that customer and parking at the destination, and turns each drop into
 * coins and progress. Control arrives only through the delegates subscribed in Start. The map
 * camera's start triggers GetCurrentLevel, and then ReachedCustomer, PickedCustomer and
 * ReachedDestination drive CustomerReached, CustomerPicked and ParkingComplete in that order for
 * each customer. GetCurrentLevel caches the level object and its stops and destinations children,
 * and every later handler uses them, so it must run first. Coins, the current level and the
 * current limo live in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class LevelManagerController : MonoBehaviour {

	private int currentLevel = 1;
	/// <summary>
	/// Stop number of the customer on board, set once the pick-up delay ends. It stays 0 until the
	/// first pick, which ParkingComplete treats as a level without customers.
	/// </summary>
	private int destNum;
	private int picknDropCount;
	/// <summary>
	/// Drops that counted toward numTotalCustomersToPick; the level ends when this reaches that
	/// number. The four counters below split it by customer kind and cap type-based scoring per
	/// kind.
	/// </summary>
	private int correctPicknDropCount;
	private int correctSinglePicknDropCount;
	private int correctGroupPicknDropCount;
	private int correctRoyalPicknDropCount;
	private int correctBusinessPicknDropCount;

	private GameObject currentLevelGO;
	private GameObject stops;
	private GameObject destinations;
	public GameObject[] levels;
	public GameObject levelCompleteSound;
	public GameObject taskCompleteSound;

	void Start () {
		// Defaults to level 1 when nothing has been saved yet.
		currentLevel = PlayerPrefs.GetInt ("CurrentLevel", 1);
		// Level setup waits for the map camera, which invokes MapCameraInitiated in its own Start,
		// so this subscription has to exist by then.
		GameDelegates.Instance.MapCameraInitiated += new GameDelegates.MapCamera(GetCurrentLevel);
		LevelDelegates.Instance.ReachedCustomer += new LevelDelegates.UserReachedCustomer (CustomerReached);
		LevelDelegates.Instance.PickedCustomer += new LevelDelegates.UserPickedCustomer (CustomerPicked);
		LevelDelegates.Instance.ReachedDestination += new LevelDelegates.UserReachedDestination (ParkingComplete);
	}

	void Update () {

	}

	void GetCurrentLevel() {
		// Expects one entry named Level_<currentLevel>, e.g. Level_3; every other level is
		// deactivated.
		for (int i = 0; i < levels.Length; i++) {
			if (levels [i].name == "Level_" + currentLevel) {
				currentLevelGO = levels [i];
				currentLevelGO.SetActive (true);
			} else {
				levels[i].SetActive(false);
			}
		}

		// The level's child order is fixed: child 2 holds the stops and child 3 the destinations.
		// Stops are numbered from 1 by their position within child 2.
		stops = currentLevelGO.transform.GetChild (2).gameObject;
		destinations = currentLevelGO.transform.GetChild (3).gameObject;

		LevelModel levelModel = currentLevelGO.GetComponent<LevelModel> ();

		// With customers to pick, no destination is shown until one is on board. A level with none
		// keeps its destinations visible so the player can drive straight there.
		if (levelModel.numTotalCustomersToPick > 0) {
			for (int i = 0; i < destinations.transform.childCount; i++) {
				GameObject obj = destinations.transform.GetChild (i).gameObject;
				obj.SetActive (false);
			}
		}

		LevelDelegates.Instance.fireLevelSetEvent (currentLevelGO);
	}

	void CustomerReached(int stopNum) {
		// Stops are hidden as soon as any stop is reached, before the vehicle check decides
		// whether the customer boards.
		stops.SetActive(false);
		LevelModel levelModel = currentLevelGO.GetComponent<LevelModel> ();
		int currentLimo = PlayerPrefs.GetInt ("CurrentLimo", 1);
		bool destIsAccepted = false;
		// A level-wide vehicleNeeded of 0 lets any limo pick up. Otherwise the stop's own
		// requirement is compared with the limo chosen in the showroom.
		if (levelModel.vehicleNeeded == 0) {
			destIsAccepted = true;
		} else {
			GameObject destObj = currentLevelGO.transform.GetChild (2).GetChild (stopNum - 1).gameObject;
			StopModel stopModel = destObj.GetComponent<StopModel>();
			// The check, the unlocked test and the dialog text all use the stop's vehicleNeeded.
			if (stopModel.vehicleNeeded != currentLimo) {
				// The message differs only in its last word: select if that limo is already
				// unlocked, purchase if not.
				if (PlayerPrefs.GetInt ("Limo" + stopModel.vehicleNeeded + "Unlocked", 0) == 1) {
					GameDelegates.Instance.ShowGotoLevelSelectionScreenDialog ("You require Limo " + stopModel.vehicleNeeded + " for this customer(s). Go to Vehicle Showroom to select.");
				} else {
					GameDelegates.Instance.ShowGotoLevelSelectionScreenDialog ("You require Limo " + stopModel.vehicleNeeded + " for this customer(s). Go to Vehicle Showroom to purchase.");
				}
			} else {
				destIsAccepted = true;
			}
		}

		if (destIsAccepted) {
			string customer = string.Empty;
			GameObject destObj = currentLevelGO.transform.GetChild (2).GetChild (stopNum - 1).gameObject;
			CustomerTypeModel customerTypeModel = destObj.GetComponent<CustomerTypeModel> ();
			// Flags are checked in this order, and the first one set names the cut scene; a stop
			// with none set passes an empty string.
			if (customerTypeModel.isBoy) {
				customer = "boy";
			} else if (customerTypeModel.isGirl) {
				customer = "girl";
			} else if (customerTypeModel.isWoman) {
				customer = "woman";
			} else if (customerTypeModel.isMan) {
				customer = "man";
			} else if (customerTypeModel.isRoyalLady) {
				customer = "royalLady";
			} else if (customerTypeModel.isRoyalMan) {
				customer = "royalMan";
			} else if (customerTypeModel.is3Group) {
				customer = "group3";
			} else if (customerTypeModel.is5Group) {
				customer = "group5";
			} else if (customerTypeModel.is7Group) {
				customer = "group7";
			} else if (customerTypeModel.isBusiness) {
				customer = "business";
			}
			destIsAccepted = false;

			// The vehicle is held still for the cut scene and released in CustomerPicked.
			VehicleDelegates.Instance.StopVehicle (true);
			VehicleDelegates.Instance.ShowCutScene (customer);

			StartCoroutine (CustomerPickedDelay (stopNum));
		}
	}

	IEnumerator CustomerPickedDelay (int stopNum) {
		// Waits four seconds for the cut scene, then re-enables the first grandchild of the main
		// camera and announces the pick.
		yield return new WaitForSeconds (4.0f);
		GameObject.FindGameObjectWithTag ("MainCamera").transform.GetChild (0).GetChild(0).gameObject.SetActive (true);
		// PickedCustomer also reaches CustomerPicked here, which takes stopNum as its argument, so
		// setting destNum after the call does not affect it.
		LevelDelegates.Instance.PickedCustomer (stopNum);
		destNum = stopNum;
	}

	void CustomerPicked (int stopNum) {
		stops.SetActive(false);
		destinations.SetActive (true);
		VehicleDelegates.Instance.StopVehicle (false);
		for (int i = 0; i < destinations.transform.childCount; i++) {
			// Only the destination named for this stop is shown, e.g. stop 2 shows Destination_2.
			if(destinations.transform.GetChild (i).gameObject.name == "Destination_" + stopNum){
				destinations.transform.GetChild (i).gameObject.SetActive(true);
			}else{
				destinations.transform.GetChild (i).gameObject.SetActive(false);
			}
		}
	}

	void ParkingComplete () {
		destinations.SetActive(false);
		LevelModel levelModel = currentLevelGO.GetComponent<LevelModel> ();
		// A level with no customers to pick is driven straight to its destination, so destNum is
		// still 0: the level stands in for the stop and nothing is scored.
		GameObject destObj = destNum > 0 ? currentLevelGO.transform.GetChild (2).GetChild (destNum - 1).gameObject : currentLevelGO;
		CustomerTypeModel customerTypeModel = destObj.GetComponent<CustomerTypeModel>();

		// Scoring is skipped once the level target is met, so extra drops add no coins.
		if (correctPicknDropCount < levelModel.numTotalCustomersToPick) {
			picknDropCount++;
			// A non-empty pickSpecificCustomers list takes precedence, and only drops from listed
			// stop numbers count. For example, with {2, 4} a customer from stop 3 earns nothing.
			// Coins by kind: single 5, group 15, royal 20, business 20.
			if (levelModel.pickSpecificCustomers.Length > 0) {
				for (int i = 0; i < levelModel.pickSpecificCustomers.Length; i++) {
					if (levelModel.pickSpecificCustomers[i] == destNum) {
						correctPicknDropCount++;
						if (customerTypeModel.isCustomer) {
							correctSinglePicknDropCount++;
							PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 5);
						} else if (customerTypeModel.isGroup) {
							correctGroupPicknDropCount++;
							PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 15);
						} else if (customerTypeModel.isRoyal) {
							correctRoyalPicknDropCount++;
							PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 20);
						} else if (customerTypeModel.isBusiness) {
							correctBusinessPicknDropCount++;
							PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 20);
						}
						break;
					}
				}
			} else {
				// Without a list, only the first kind whose type and pick counts are both above
				// zero is scored, checked in the order single, group, royal, business. A drop of
				// any other kind earns nothing, and each kind stops counting at its own pick
				// limit.
				if (levelModel.numSingleCustomerType > 0 && levelModel.numSingleCustomerToPick > 0) {
					if (customerTypeModel.isCustomer) {
						if (correctSinglePicknDropCount < levelModel.numSingleCustomerToPick) {
							correctPicknDropCount++;
							correctSinglePicknDropCount++;
							PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 5);
						}
					}
				} else if (levelModel.numGroupCustomerType > 0 && levelModel.numGroupCustomerToPick > 0) {
					if (customerTypeModel.isGroup) {
						if (correctGroupPicknDropCount < levelModel.numGroupCustomerToPick) {
							correctPicknDropCount++;
							correctGroupPicknDropCount++;
							// Group coins scale with size: 30, 50 or 70 for groups of 3, 5 or 7.
							if (customerTypeModel.is3Group) {
								PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 30);
							} else if (customerTypeModel.is5Group) {
								PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 50);
							} else if (customerTypeModel.is7Group) {
								PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 70);
							}
						}
					}
				} else if (levelModel.numRoyalCustomerType > 0 && levelModel.numRoyalCustomerToPick > 0) {
					if (customerTypeModel.isRoyal) {
						if (correctRoyalPicknDropCount < levelModel.numRoyalCustomerToPick) {
							correctPicknDropCount++;
							correctRoyalPicknDropCount++;
							PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 15);
						}
					}
				} else if (levelModel.numBusinessCustomerType > 0 && levelModel.numBusinessCustomerToPick > 0) {
					if (customerTypeModel.isBusiness) {
						if (correctBusinessPicknDropCount < levelModel.numBusinessCustomerToPick) {
							correctPicknDropCount++;
							correctBusinessPicknDropCount++;
							PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 25);
						}
					}
				}
			}
		}

		// While the level is unfinished the stops come back, except Stop_<destNum>, so the stop
		// just served stays hidden.
		if (correctPicknDropCount < levelModel.numTotalCustomersToPick) {
			taskCompleteSound.GetComponent<AudioSource> ().Play ();
			stops.SetActive (true);
			for (int i = 0; i < stops.transform.childCount; i++) {
				if (stops.transform.GetChild (i).gameObject.name == "Stop_" + destNum) {
					stops.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
		} else {
			// Levels run from 1 to 21 and wrap, so finishing level 21 saves level 1.
			currentLevel = currentLevel + 1;
			if (currentLevel > 21) {
				currentLevel = 1;
			}
			levelCompleteSound.GetComponent<AudioSource> ().Play ();
			PlayerPrefs.SetInt ("CurrentLevel", currentLevel);
			GameDelegates.Instance.ShowLevelCompleteDialog ();
		}
	}
}
