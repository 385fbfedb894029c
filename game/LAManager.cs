/*
 * Wraps Play Games sign-in, leaderboard display and score submission, and keeps achievement
 * progress as percentages in PlayerPrefs. Awake publishes the instance through Instance, and Start
 * asks for sign-in when the user is not signed in. The leaderboard calls check isUserAuthenticated
 * first. Achievement progress is stored under each enum name plus a fixed suffix, and a completed
 * achievement stops changing.
 */
using UnityEngine;
using System.Collections;

public class LAManager : MonoBehaviour {

	public string[] GameCenterLeaderboardsIdsArr;
	/// <summary>
	/// Appended to each AchievementsList name to build the PlayerPrefs key, so
	/// ReportAchievementProgress and resetLocalDatas must share it.
	/// </summary>
	private string _achPostfixStr = "AchValue";

	private static LAManager _reference = null;

	public static LAManager Instance {
		get { return _reference; }
	}

	private void Awake() {
		// Instance stays null until an Awake runs, and the last instance to wake replaces any
		// earlier one.
		_reference = this;
	}
	
	private void Start() {

		if (!isUserAuthenticated ()) {
			PlayGameServices.authenticate();
		}
		
	}
	
	private void OnDestroy() {
	}
	
	/*************************** AUTHENTICATION ****************************************/
	public void AuthenticateLocalUser() {

	}

	public bool isUserAuthenticated() {
		return PlayGameServices.isSignedIn ();
	}
	
	
	/*************************** ACHIEVEMENTS ****************************************/
	public void ShowAchievementUI() {
		
		if (isUserAuthenticated ()) {
		}
	}
	
	/*************************** LEADERBOARDS ****************************************/
	public void ShowLeaderboardUI() {
		
		if (isUserAuthenticated ()) {
			// Showing the board needs a signed-in user, so a signed-out call only asks for sign-in
			// and shows nothing.
			PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime);
		} else {
			PlayGameServices.authenticate();
		}
		
	}

	public void ReportScore(long score) {
		
		// A score reported while signed out is dropped, not queued.
		if (isUserAuthenticated ()) {
            PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", score);
		}
		
	}
	
	public void ReportAchievementProgress(AchievementsList achievementID, float percentageToAdd) {
		ReportAchievementProgress(achievementID, percentageToAdd, false);
	}

	public void ReportAchievementProgress(AchievementsList achievementID, 
	                                      float percentage, bool absolute) {
		
		float currentPercentage = PlayerPrefs.GetFloat(achievementID.ToString()+_achPostfixStr, 0);
		// Once stored progress reaches 100 it stays frozen, even for an absolute update.
		if (currentPercentage >= 100.0f) return;

		// Relative mode adds and caps at 100, so 70 stored plus 45 stores 100. Absolute mode
		// stores percentage as given, with no cap.
		float newPercentage = 
                absolute ? percentage : Mathf.Min(currentPercentage+percentage,100.0f);
		
		PlayerPrefs.SetFloat(achievementID.ToString()+_achPostfixStr, newPercentage);
		if (newPercentage >= 100.0f) {
			Debug.Log(achievementID);
		}

	}
	
	private IEnumerator iReloadDataGPG() {
		yield return null;
	}

	private void resetLocalDatas() {
		string[] names = System.Enum.GetNames(typeof(AchievementsList));
		for (int i=0; i<names.Length; i++) {
			PlayerPrefs.SetFloat(names[i]+_achPostfixStr, 0.0f);
		}
	}

}
