/*
 * Keeps the level events as delegate fields on one instance, stored in Awake so other scripts can
 * subscribe in their Start. Each fire method calls its delegate only when something has
 * subscribed, so firing with no handlers does nothing.
 */
using UnityEngine;

/// <summary>
/// Level events of the GamePlay scene: level set, customer reached and picked, destination reached.
/// </summary>
public class LevelDelegates : MonoBehaviour {

	public static LevelDelegates Instance;

	public delegate void LevelHasSetDelegate (GameObject levelGO);
	public LevelHasSetDelegate LevelHasSet;
	public delegate void UserReachedCustomer (int stopNum);
	public UserReachedCustomer ReachedCustomer;
	public delegate void UserPickedCustomer (int stopNum);
	public UserPickedCustomer PickedCustomer;
	public delegate void UserReachedDestination ();
	public UserReachedDestination ReachedDestination;

	void Awake () {
		Instance = this;
	}

	public void fireLevelSetEvent (GameObject levelGO) {
		if (LevelHasSet != null) {
			LevelHasSet (levelGO);
		}
	}

	public void fireReachedCustomer (int stopNum) {
		if (ReachedCustomer != null) {
			ReachedCustomer (stopNum);
		}
	}

	public void fireReachedDestination () {
		if (ReachedDestination != null) {
			ReachedDestination ();
		}
	}
}
