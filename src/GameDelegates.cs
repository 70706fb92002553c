using UnityEngine;

/// <summary>
/// Game-wide events of the GamePlay scene. Instance is set in Awake, so every Start can subscribe,
/// and a reloaded scene starts with no handlers of destroyed objects.
/// </summary>
public class GameDelegates : MonoBehaviour {

	public static GameDelegates Instance;

	public delegate void ObjectiveDialog (LevelModel levelModel);
	public ObjectiveDialog ShowObjectiveDialog;
	public delegate void GotoLevelSelectionScreenDialog (string msg);
	public GotoLevelSelectionScreenDialog ShowGotoLevelSelectionScreenDialog;
	public delegate void LoadingScreen (bool flag);
	public LoadingScreen ShowLoadingScreen;
	public delegate void LevelCompleteDialog ();
	public LevelCompleteDialog ShowLevelCompleteDialog;
	public delegate void PauseScreen (LevelModel levelModel);
	public PauseScreen ShowPauseScreen;
	public delegate void MapTutorial ();
	public MapTutorial ShowMapTutorial;
	public delegate void MapCamera ();
	public MapCamera MapCameraInitiated;
	public delegate void MapTouch (bool flag);
	public MapTouch MapTouchOn;

	void Awake () {
		Instance = this;
	}
}
