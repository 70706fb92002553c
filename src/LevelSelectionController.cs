/*
 * Drives the vehicle showroom, where five limos slide through a centre point one step at a time.
 * The buttons below show either Select for an unlocked limo, or Purchase with its coin price. The
 * centred limo's number is kept in currentGaddi (1 to 5) and its price in value, and
 * PurchaseClicked reads both. Unlocks, the chosen limo and the coin total are saved in
 * PlayerPrefs, where the level code reads them. A store purchase can unlock all limos, and a
 * rewarded video adds coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionController : MonoBehaviour, IGSSInAppPurchases {

	public GameObject limo_1;
	public GameObject limo_2;
	public GameObject limo_3;
	public GameObject limo_4;
	public GameObject limo_5;
	public GameObject startPoint;
	public GameObject leftPoint;
	public GameObject rightPoint;
	public GameObject btnPurchase;
	public GameObject btnSelect;
	public GameObject btnLeft;
	public GameObject btnRight;
	public GameObject coinsGO;
	public GameObject totalCoinsGO;
	/// <summary>
	/// Coin prices by limo number; limo 1 is free and is marked unlocked in Start.
	/// </summary>
	private int coins_limo_1 = 0;
	private int coins_limo_2 = 90;
	private int coins_limo_3 = 150;
	private int coins_limo_4 = 200;
	private int coins_limo_5 = 300;
	public GameObject loading;
	/// <summary>
	/// Number of the limo at the centre point, 1 to 5; it starts at 1 to match the layout Start
	/// sets up.
	/// </summary>
	public int currentGaddi = 1;
	/// <summary>
	/// Set when a move is asked for past either end, so the price and button update is skipped once
	/// and the flag is then cleared.
	/// </summary>
	private bool dont;
	public GameObject swapSound;
	public GameObject unlockAllButton;
	public GameObject infoDialog;
	public GameObject earnCoinsByVideoButton;
	/// <summary>
	/// Price of the centred limo. It is reset to 0 on every move and is 0 before any move, so limo
	/// 1 costs nothing.
	/// </summary>
	private int value;
	/// <summary>
	/// Lets one rewarded video pay out once, however many shown events follow.
	/// </summary>
	private bool videoSeen;

	void Start () {
		// Limo 1 starts centred and the rest wait at the right point, the side MoveRight pulls
		// them in from.
		updatePosition (limo_1, startPoint.transform);
		updatePosition (limo_2, rightPoint.transform);
		updatePosition (limo_3, rightPoint.transform);
		updatePosition (limo_4, rightPoint.transform);
		updatePosition (limo_5, rightPoint.transform);
		// This is a static event, and the handler is removed in OnDestroy so a destroyed showroom
		// is not called after the scene changes.
		ConsoliAds.onRewardedVideoAdShownEvent += RewardedVideoAdShown;
		PlayerPrefs.SetInt ("Limo1Unlocked", 1);
		coinsGO.transform.GetChild (0).GetComponent<Text>().text = "0";
		// -1 marks a missing key, so a player without saved coins starts with 50.
		if(PlayerPrefs.GetInt ("TotalCoins", -1) == -1){
			PlayerPrefs.SetInt("TotalCoins", 50);
		}
		if(PlayerPrefs.GetInt("UnlockedAllVehicles", 0) == 1){
			unlockAllButton.SetActive(false);
		}
		totalCoinsGO.transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("TotalCoins", 1).ToString ();
		btnPurchase.SetActive (false);
		btnSelect.SetActive (true);
		btnLeft.SetActive (false);
	}
	
	void Update () {
	
	}

	void OnDestroy () {
		ConsoliAds.onRewardedVideoAdShownEvent -= RewardedVideoAdShown;
	}

	public void MoveRight () {
		value = 0;
		btnLeft.SetActive (true);
		swapSound.GetComponent<AudioSource> ().Play ();
		// Each case slides the centred limo to the left point and the next one from the right to
		// the centre over one second. For example, at 2, limo 2 leaves, limo 3 arrives and value
		// becomes 150.
		switch(currentGaddi){
		case 1:
			iTween.MoveTo (limo_1, new Vector3(leftPoint.transform.position.x, leftPoint.transform.position.y, leftPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_2, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 2;
			value = coins_limo_2;
			break;
		case 2:
			iTween.MoveTo (limo_2, new Vector3(leftPoint.transform.position.x, leftPoint.transform.position.y, leftPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_3, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 3;
			value = coins_limo_3;
			break;
		case 3:
			iTween.MoveTo (limo_3, new Vector3(leftPoint.transform.position.x, leftPoint.transform.position.y, leftPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_4, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 4;
			value = coins_limo_4;
			break;
		case 4:
			iTween.MoveTo (limo_4, new Vector3(leftPoint.transform.position.x, leftPoint.transform.position.y, leftPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_5, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 5;
			value = coins_limo_5;
			// At limo 5 there is nothing further right, so the right button is hidden.
			btnRight.SetActive (false);
			break;
		case 5:
			dont = true;
			break;
		}
		if (!dont) {
			// Unlocked limos show a price of 0 and Select; locked ones show their price and
			// Purchase.
			if (PlayerPrefs.GetInt ("Limo" + currentGaddi + "Unlocked", 0) == 1) {
				coinsGO.transform.GetChild (0).GetComponent<Text> ().text = "0";
				btnPurchase.SetActive (false);
				btnSelect.SetActive (true);
			} else {
				coinsGO.transform.GetChild (0).GetComponent<Text> ().text = value.ToString ();
				btnPurchase.SetActive (true);
				btnSelect.SetActive (false);
			}
		} else {
			dont = false;
		}
	}

	public void MoveLeft () {
		value = 0;
		btnRight.SetActive (true);
		swapSound.GetComponent<AudioSource> ().Play ();
		// Mirror of MoveRight: the centred limo returns to the right point and the previous one
		// comes back to the centre.
		switch(currentGaddi){
		case 1:
			dont = true;
			break;
		case 2:
			iTween.MoveTo (limo_2, new Vector3(rightPoint.transform.position.x, rightPoint.transform.position.y, rightPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_1, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 1;
			value = coins_limo_1;
			btnLeft.SetActive (false);
			break;
		case 3:
			iTween.MoveTo (limo_3, new Vector3(rightPoint.transform.position.x, rightPoint.transform.position.y, rightPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_2, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 2;
			value = coins_limo_2;
			break;
		case 4:
			iTween.MoveTo (limo_4, new Vector3(rightPoint.transform.position.x, rightPoint.transform.position.y, rightPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_3, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 3;
			value = coins_limo_3;
			break;
		case 5:
			iTween.MoveTo (limo_5, new Vector3(rightPoint.transform.position.x, rightPoint.transform.position.y, rightPoint.transform.position.z), 1.0f);
			iTween.MoveTo (limo_4, new Vector3(startPoint.transform.position.x, startPoint.transform.position.y, startPoint.transform.position.z), 1.0f);
			currentGaddi = 4;
			value = coins_limo_4;
			break;
		}
		if (!dont) {
			if (PlayerPrefs.GetInt ("Limo" + currentGaddi + "Unlocked", 0) == 1) {
				coinsGO.transform.GetChild (0).GetComponent<Text> ().text = "0";
				btnPurchase.SetActive (false);
				btnSelect.SetActive (true);
			} else {
				coinsGO.transform.GetChild (0).GetComponent<Text> ().text = value.ToString ();
				btnPurchase.SetActive (true);
				btnSelect.SetActive (false);
			}
		} else {
			dont = false;
		}
	}

	public void PurchaseClicked () {
		// Compares the saved total with the centred limo's price. For example, 120 coins buys limo
		// 2 for 90 and leaves 30, but cannot buy limo 3 at 150.
		if(PlayerPrefs.GetInt ("TotalCoins", 0) >= value){
			PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) - value);
			PlayerPrefs.SetInt("Limo" + currentGaddi + "Unlocked", 1);
			// A bought limo also becomes the current one before the day selection scene loads.
			PlayerPrefs.SetInt("CurrentLimo", currentGaddi);
			loading.SetActive (true);
			SceneManager.LoadScene("DaySelection");
		}else{
			ShowInfoDialog("You don't have enough coins. Play the game to earn coins or purchase all vehicles.");
		}
	}

	public void SelectClicked () {
		PlayerPrefs.SetInt ("CurrentLimo", currentGaddi);
		loading.SetActive (true);
		SceneManager.LoadScene ("DaySelection");
	}

	public void BackButtonClicked () {
		// An interstitial is shown on leaving unless ads have been removed.
		if (!ConsoliPELDERIXUtills.areAdsRemoved ()) {
			ConsoliPELDERIXUtills.showAd (1);
		}
		loading.SetActive (true);
		SceneManager.LoadScene ("MainMenu");
	}

	public void UnlockAllButtonClicked () {
		// This controller is passed as the callback, so the store result comes back to
		// PurchaseSuccessful or PurchaseCanceled.
		PELDERIXInAppPurchases.PurchaseItem("com.elritro.city.limo.taxi.driving.sim.unlockall",this);
	}

	public void PurchaseSuccessful (string id) {
		// Only the unlock-all item is handled. It unlocks all five limos, so the centred one
		// switches to Select whatever its price.
		if (id == "com.elritro.city.limo.taxi.driving.sim.unlockall") {
			unlockAllButton.SetActive(false);
			PlayerPrefs.SetInt("Limo1Unlocked", 1);
			PlayerPrefs.SetInt("Limo2Unlocked", 1);
			PlayerPrefs.SetInt("Limo3Unlocked", 1);
			PlayerPrefs.SetInt("Limo4Unlocked", 1);
			PlayerPrefs.SetInt("Limo5Unlocked", 1);
			btnSelect.SetActive(true);
			btnPurchase.SetActive(false);
			// Saved so that Start hides the unlock-all button on later visits.
			PlayerPrefs.SetInt("UnlockedAllVehicles", 1);
			ShowInfoDialog("Cool! You have unlocked all the Limousines.");
		}
	}

	void ShowInfoDialog (string txt) {
		infoDialog.transform.GetChild (0).gameObject.GetComponent<Text> ().text = txt;
		infoDialog.SetActive (true);
		// Started by name, so the hide timer of an earlier message can be stopped and the new
		// message stays its full 2 seconds.
		StopCoroutine ("HideInfoDialogWithDelay");
		StartCoroutine ("HideInfoDialogWithDelay");
	}

	IEnumerator HideInfoDialogWithDelay () {
		yield return new WaitForSeconds (2.0f);
		infoDialog.SetActive (false);
	}

	public void PurchaseCanceled (string id) {
		
	}

	public void EarnCoinsButtonClicked () {
		// The flag is cleared after asking for the video so the next shown event pays out.
		ConsoliPELDERIXUtills.showRewardedVideo();
		videoSeen = false;
	}

	public void RewardedVideoAdShown () {
		// Pays 50 coins at most once per button press and refreshes the total shown.
		if (!videoSeen) {
			videoSeen = true;
			PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + 50);
			totalCoinsGO.transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("TotalCoins", 1).ToString ();
			ShowInfoDialog ("Here you go! 50 coins awarded to you.");
		}
	}

	private void updatePosition(GameObject limo, Transform finalPos) {
		// Snaps the limo without animation, copying both the position and the rotation of the
		// marker.
		limo.transform.position = finalPos.position;
		limo.transform.rotation = finalPos.rotation;
	}
}
