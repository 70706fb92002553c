/*
 * Drives the in-game dialogs: Start subscribes the show methods to GameDelegates events, and UI
 * buttons call the close, resume, navigation and rating methods. Most show methods hide the game
 * controls, and the matching close methods bring them back. Pausing drops the time scale to 0.001,
 * and the resume and scene-loading methods set it back to 1, because Time.timeScale is global and
 * survives scene loads. A rate prompt can appear on every third start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GPDialogManagerController : MonoBehaviour
{
    public GameObject objectiveDialog;
    public GameObject levelFailDialog;
    public GameObject levelCompleteDialog;
    public GameObject pauseDialog;
    public GameObject loadingScreenDialog;
    public GameObject rateUsDialog;
    public GameObject infoDialog;
    public GameObject mapTutDialog;
    public GameObject gameControls;

    // Use this for initialization
    void Start()
    {
        GameDelegates.Instance.ShowObjectiveDialog += new GameDelegates.ObjectiveDialog(ShowObjectiveDialog);
        GameDelegates.Instance.ShowGotoLevelSelectionScreenDialog += new GameDelegates.GotoLevelSelectionScreenDialog(ShowGotoLevelSelectionScreenDialog);
        GameDelegates.Instance.ShowLoadingScreen += new GameDelegates.LoadingScreen(ShowLoadingScreen);
        GameDelegates.Instance.ShowLevelCompleteDialog += new GameDelegates.LevelCompleteDialog(ShowLevelCompleteDialog);
        GameDelegates.Instance.ShowPauseScreen += new GameDelegates.PauseScreen(ShowPauseDialog);
        GameDelegates.Instance.ShowMapTutorial +=new GameDelegates.MapTutorial(ShowMapTut);

        // The counter starts from a default of 1 and rises once per start, so the stored values
        // run 2, 3, 4 and so on; the prompt shows at 3, 6, 9, which is the second start and every
        // third one after it.
        PlayerPrefs.SetInt("RateCount",PlayerPrefs.GetInt("RateCount",1)+1);
        if(PlayerPrefs.GetInt("RateCount",1)%3 == 0){
            ShowRateUsDialog();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowObjectiveDialog(LevelModel levelModel)
    {
        for (int i = 0; i < levelModel.objectives.Length; i++){

        // Objective rows are found by the names Item_1, Item_2 and so on under the dialog's first
        // child, so the prefab needs at least as many rows as the level has objectives; rows past
        // that count keep their earlier state.
        GameObject itemObj = objectiveDialog.transform.GetChild(0).FindChild("Item_"+(i+1)).gameObject;
        itemObj.SetActive(true);
            itemObj.transform.GetChild(1).gameObject.SetActive(false);     
        itemObj.transform.GetChild(3).GetComponent<Text>().text = levelModel.objectives[i];
        }
        objectiveDialog.SetActive(true);
        HideGameControls();
    }
    public void HideObjectDialog(){
            manageTimeScale(1);
        objectiveDialog.SetActive(false);
        // Only level 2 also flashes the map tutorial once its objectives are dismissed.
        if(PlayerPrefs.GetInt("CurrentLevel",1) == 2){
        ShowMapTut();
        }
        ShowGameControls();
    }
    public void GotoHome(){
            manageTimeScale(1);
        if(!ConsoliPELDERIXUtills.areAdsRemoved()){
            ConsoliPELDERIXUtills.showAd(1);
        }
        SceneManager.LoadScene("MainMenu");
    }
    public void ShowPauseDialog(LevelModel levelModel)
    {
        if(!ConsoliPELDERIXUtills.areAdsRemoved()){
            ConsoliPELDERIXUtills.showAd(3);
        }
        for (int i = 0; i < levelModel.objectives.Length; i++){

        GameObject itemObj = pauseDialog.transform.GetChild(0).FindChild("Item_"+(i+1)).gameObject;
        itemObj.SetActive(true);
            itemObj.transform.GetChild(1).gameObject.SetActive(false);
        itemObj.transform.GetChild(3).GetComponent<Text>().text = levelModel.objectives[i];
        }
        // A near-zero scale freezes play while the pause dialog is open, and ResumeGame restores
        // 1.
        manageTimeScale(0.001f);
        pauseDialog.SetActive(true);
        HideGameControls();
    }
    
    public void ResumeGame(){
        manageTimeScale(1);
        pauseDialog.SetActive(false);
        ShowGameControls();
    }
    public void ShowGotoLevelSelectionScreenDialog(string msg)
    {
        infoDialog.transform.GetChild(3).GetComponent<Text>().text = msg;
        infoDialog.SetActive(true);
        HideGameControls();
    }
    public void ShowLoadingScreen(bool flag)
    {
            manageTimeScale(1);
        // Controls are hidden whether the flag shows or hides the screen; they return only when a
        // later dialog close calls ShowGameControls.
        loadingScreenDialog.SetActive(flag);
        HideGameControls();
    }
    public void ShowLevelCompleteDialog()
    {
        if(!ConsoliPELDERIXUtills.areAdsRemoved()){
            ConsoliPELDERIXUtills.showAd(2);
        }
        levelCompleteDialog.SetActive(true);
        HideGameControls();
    }
    public void StartNextMission(){
        manageTimeScale(1);
        // Reloads the same scene by build index; the level that plays depends on the CurrentLevel
        // preference, which GameManagerController.Start reads again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void HideLevelCompleteDialog(){
        manageTimeScale(1);
        levelCompleteDialog.SetActive(false);
        ShowGameControls();
    }
    public void ShowGameControls(){
        gameControls.SetActive(true);
    }
    public void HideGameControls(){
        gameControls.SetActive(false);
    }
    public void ShowRateUsDialog(){
        // Once RateNever has stored 1, later prompts stay hidden.
        if(PlayerPrefs.GetInt("RateNever",0) == 0)
        rateUsDialog.SetActive(true);
    }
    public void RateLater(){
        rateUsDialog.SetActive(false);
    }
    public void RateUsClicked(){
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }
    public void RateNever(){
        PlayerPrefs.SetInt("RateNever",1);
        rateUsDialog.SetActive(false);
    }

    public void ShowMapTut(){
      mapTutDialog.SetActive(true);
      StartCoroutine(HideMapTut());
    }
    IEnumerator HideMapTut(){
      // WaitForSeconds runs on scaled time, so the two-second wait stretches if the game is paused
      // meanwhile.
      yield return new WaitForSeconds(2);
      mapTutDialog.SetActive(false);
    }
    void manageTimeScale(float timeScale){
        Time.timeScale = timeScale;
	    // Scaling the 0.02 s fixed step by the time scale keeps the number of physics steps per
	    // game second constant; at 0.001, for example, each fixed step becomes 0.00002 s.
	    Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
}
