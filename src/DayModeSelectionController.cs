/*
 * Menu buttons that show a loading overlay, store the chosen lighting mode (0 for day, 1 for
 * night) under the DayNightMode preference, then load the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DayModeSelectionController : MonoBehaviour {

    public GameObject loading;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void DayModeClicked(){
        loading.SetActive(true);
        PlayerPrefs.SetInt("DayNightMode",0);
        SceneManager.LoadScene("GamePlay");
    }
    public void NightModeClicked(){
        loading.SetActive(true);
        PlayerPrefs.SetInt("DayNightMode",1);
        SceneManager.LoadScene("GamePlay");
    }
}
