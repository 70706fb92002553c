/*
 * Starts a gameplay level. Awake resets time and shows the loading screen, and Start reads the
 * saved level and limo choices and subscribes to the level-set and vehicle-set events. When both
 * events have fired, Update waits one second, then hides the loading screen and shows the
 * objective dialog through GameDelegates. Escape or the pause button opens the pause dialog with
 * the current level's LevelModel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManagerController : MonoBehaviour
{
    private GameObject currentVehicleGO;
    private GameObject currentLevelGO;
    public GameObject loadingScreen;

    private int currentLevel = 1;
    private int currentVehicle = 1;
    private bool vehicleSet = false;
    private bool levelSet = false;

    private void Awake(){
        // Time.timeScale carries across scene loads, so a pause left over from the previous scene
        // would otherwise persist.
        manageTimeScale(1);
        loadScreenDisplay();
    }
    void Start(){
        ConsoliAds.Instance.HideBanner();
        currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
        currentVehicle = PlayerPrefs.GetInt("CurrentLimo",1);
        LevelDelegates.Instance.LevelHasSet += new LevelDelegates.LevelHasSetDelegate(LevelSet);
        VehicleDelegates.Instance.VehicleHasSet += new VehicleDelegates.VehicleHasSetDelegate(VehicleSet);
    }

    private void Update(){

        if(Input.GetKeyDown(KeyCode.Escape)){
            if(!ConsoliPELDERIXUtills.areAdsRemoved()){
            ConsoliPELDERIXUtills.showAd(3);
            }
            GameDelegates.Instance.ShowPauseScreen(currentLevelGO.GetComponent<LevelModel>());
        }
        // Each callback raises one of the two flags, and both are cleared together so the delay
        // starts only once per pair of callbacks.
        if(vehicleSet && levelSet){
            vehicleSet = false;
            levelSet = false;
            StartCoroutine(makeTheDelay());
        }
    }
    /**********PRIVATE FUNCTIONS **********/
    void loadScreenDisplay()
    {
        loadingScreen.SetActive(true);
    }
    IEnumerator makeTheDelay(){
        yield return new WaitForSeconds(1);
        displayObjectiveDialog();
    }
    void displayObjectiveDialog(){
        GameDelegates.Instance.ShowLoadingScreen(false);
        GameDelegates.Instance.ShowObjectiveDialog(currentLevelGO.GetComponent<LevelModel>());
    }
    void VehicleSet(GameObject go)
    {
        levelSet = true;
        currentVehicleGO = go;
    }
    void LevelSet(GameObject go)
    {
        vehicleSet = true;
        currentLevelGO = go;
    }
    public void PauseClicked(){
        GameDelegates.Instance.ShowPauseScreen(currentLevelGO.GetComponent<LevelModel>());
    }
    void manageTimeScale(float timeScale){
        Time.timeScale = timeScale;
	    Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
}
