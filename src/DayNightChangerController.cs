/*
 * Applies day or night lighting when the scene starts, using the DayNightMode preference from the
 * mode menu; each mode enables one light and object group, disables the other pair and swaps the
 * skybox.
 */
using UnityEngine;

public class DayNightChangerController : MonoBehaviour {

    public GameObject dayLight;
    public GameObject nightLight;
    public Material daySkybox;
    public Material nightSkybox;

    public GameObject dayGO;
    public GameObject nightGO;
	// Use this for initialization
	void Start () {
		int mode = PlayerPrefs.GetInt("DayNightMode",0);
        // A missing preference reads as 0, so day is the default, and any non-zero value selects
        // night.
        if(mode == 0){
            ChangeToDay();
        }else{
            ChangeToNight();
        }
	}
	
    public void ChangeToDay(){
        dayLight.SetActive(true);
        nightLight.SetActive(false);
        dayGO.SetActive(true);
        nightGO.SetActive(false);
        RenderSettings.skybox = daySkybox;
        RenderSettings.ambientLight = Color.white;
    }
    public void ChangeToNight(){
        dayLight.SetActive(false);
        nightLight.SetActive(true);
        dayGO.SetActive(false);
        nightGO.SetActive(true);
        RenderSettings.skybox = nightSkybox;
        RenderSettings.ambientLight = Color.white;
    }
}
