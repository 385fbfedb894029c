/*
 * Connects game state changes to Everyplay screen recording. The record button is shown only in
 * states where recording can be offered, and a label stays visible while recording runs. Support
 * needs both Everyplay's readiness callback and its own support check. Stopping attaches the
 * larger of high score and current score as metadata, then opens the sharing dialog.
 */
using UnityEngine;

public class RecManager : MonoBehaviour 
{	
    public GameObject RecBtnObj;
    public GameObject RecTextObj;

    private bool _readyForRecording;

	/************************************************/
	private static RecManager _reference = null;

	public static RecManager Instance {
		get { return _reference; }
	}
	/************************************************/
	private void Awake() {

		_reference = this;
	}
	/************************************************/
	
	private void Start() {

        // Readiness arrives by callback, and until it fires IsRecordingSupported returns false.
        Everyplay.ReadyForRecording += onReadyForRecording;
        CoreManager.Instance.OnGameStateEvent += onGameState;
	}
	/************************************************/
    private void onGameState(GameState state) {

        switch (state) {
            case GameState.Loading:break;
            case GameState.Playing:
                // Playing and WaitingExplosion show the button, Dead hides it, and the other
                // states leave it as it is.
                if (IsRecordingSupported()) {
                    RecBtnObj.SetActive(true);
                }
                break;
            case GameState.Dead:
                RecBtnObj.SetActive(false);
                break;
            case GameState.WaitingExplosion:
                if (IsRecordingSupported()) {
                    RecBtnObj.SetActive(true);
                }
                break;
            case GameState.Freezed:break;
        }
    }
	/************************************************/
    private void onReadyForRecording(bool enabled) {
        _readyForRecording = enabled;
    }
	/************************************************/
    public bool IsRecordingSupported() {
        return _readyForRecording && Everyplay.IsRecordingSupported();
    }
	/************************************************/
    public bool IsRecording() {
	    return Everyplay.IsRecording();
    }
	/************************************************/
    public void StartRecording() {
        RecTextObj.SetActive(true); 
        Everyplay.StartRecording();
    }
	/************************************************/	
    public void StopAndShare() {
        RecTextObj.SetActive(false); 
        // Sends the larger of the two scores, so a high score of 120 with a current score of 340
        // sends 340.
        Everyplay.SetMetadata("rr_score", Mathf.Max(GameScene.Instance.HighScore,GameScene.Instance.Score));
        Everyplay.StopRecording();
        Everyplay.ShowSharingModal(); 
    }

	/************************************************/
    public void ShowService() {
        Everyplay.Show();
	}

}
