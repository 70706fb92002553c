/*
 * Main menu: it shows the banner or hides the remove-ads buttons, depending on whether ads were
 * removed. It also seeds progress on a first run, and routes the buttons to scene loads, links,
 * the settings dialog and the remove-ads purchase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour, IGSSInAppPurchases { 

	public GameObject loading;
	public GameObject removeAdsButton1;
	public GameObject removeAdsButton2;
	public GameObject settingsDialog;

	void Start () {
		if (!ConsoliPELDERIXUtills.areAdsRemoved ()) {
			ConsoliPELDERIXUtills.showBanner ();
		} else {
			removeAdsButton1.SetActive(false);
			removeAdsButton2.SetActive(false);
		}
		// A missing CurrentLevel marks a first run, which starts at level 1 with 50 coins and only
		// limo 1 unlocked and selected.
		if(PlayerPrefs.GetInt("CurrentLevel", -1) == -1){
			PlayerPrefs.SetInt("CurrentLevel", 1);
			PlayerPrefs.SetInt("TotalCoins", 50);
			PlayerPrefs.SetInt("Limo1Unlocked", 1);
			PlayerPrefs.SetInt("Limo2Unlocked", 0);
			PlayerPrefs.SetInt("Limo3Unlocked", 0);
			PlayerPrefs.SetInt("Limo4Unlocked", 0);
			PlayerPrefs.SetInt("Limo5Unlocked", 0);
			PlayerPrefs.SetInt("CurrentLimo", 1);
			PlayerPrefs.SetInt("UnlockedAllVehicles", 0);
		}
	}

	void Update () {
		
	}

	public void PlayClicked () {
		loading.SetActive (true);
		SceneManager.LoadScene ("VehicleSelection");
	}

	public void MoreGamesClicked () {
		Application.OpenURL (ConsoliAds.Instance.MoreFunURL ());
	}

	public void RemoveAdsClicked () {
		handlerIAPItem("com.elritro.city.limo.taxi.driving.sim.removeads");
	}

	public void handlerIAPItem(string id)
	{
		// This controller receives the store result through PurchaseSuccessful or
		// PurchaseCanceled.
		PELDERIXInAppPurchases.PurchaseItem(id,this);
	}
	public void PurchaseSuccessful(string id) {
		Debug.Log("id is: " + id);
		// Only the remove-ads item hides the two buttons; other ids are just logged.
		if (id == "com.elritro.city.limo.taxi.driving.sim.removeads") {
			removeAdsButton1.SetActive(false);
			removeAdsButton2.SetActive(false);
		}
	}
	public void PurchaseCanceled(string id) 
	{
	}

	public void ShowSettingsDialog () {
		settingsDialog.SetActive (true);
	}

	public void RateUsClicked () {
		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}

	public void CloseButtonClicked () {
		settingsDialog.SetActive (false);
	}

}
