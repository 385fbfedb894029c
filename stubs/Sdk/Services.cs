// Stand-ins for Play Game Services (sign-in and leaderboards), Everyplay (screen recording) and
// Etcetera (native alerts); not the real SDKs, no service is reached. Sign-in succeeds on
// authenticate, scores are kept per board, screens that the SDKs would show are printed, and
// the host answers an alert through EtceteraAndroidManager.alertButtonClicked.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope { AllTime }

public static class PlayGameServices
{
	private static bool _signedIn;
	private static readonly Dictionary<string, long> _scores = new Dictionary<string, long>();

	public static void authenticate()
	{
		_signedIn = true;
		Console.WriteLine("[services] signed in");
	}

	public static bool isSignedIn() { return _signedIn; }

	public static void submitScore(string leaderboardId, long score)
	{
		long best;
		if (!_scores.TryGetValue(leaderboardId, out best) || score > best)
			_scores[leaderboardId] = score;
		Console.WriteLine("[services] score " + score + " reported to " + leaderboardId);
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope)
	{
		long best;
		Console.WriteLine("[services] leaderboard " + leaderboardId + ": " + (_scores.TryGetValue(leaderboardId, out best) ? best.ToString() : "no score"));
	}

	internal static void Reset() { _signedIn = false; _scores.Clear(); }
}

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	private static ReadyForRecordingDelegate _readyForRecording;
	private static bool _recording;

	// Ready for recording once the game runs: listeners hear it at the end of the next frame.
	public static event ReadyForRecordingDelegate ReadyForRecording
	{
		add
		{
			_readyForRecording += value;
			Engine.FrameEnded += ready;
			void ready()
			{
				Engine.FrameEnded -= ready;
				value(true);
			}
		}
		remove { _readyForRecording -= value; }
	}

	public static bool IsRecordingSupported() { return true; }
	public static bool IsRecording() { return _recording; }

	public static void StartRecording()
	{
		_recording = true;
		Console.WriteLine("[rec] recording started");
	}

	public static void StopRecording()
	{
		_recording = false;
		Console.WriteLine("[rec] recording stopped");
	}

	public static void SetMetadata(string key, object value) { Console.WriteLine("[rec] " + key + " = " + value); }
	public static void ShowSharingModal() { Console.WriteLine("[rec] sharing window shown"); }
	public static void Show() { Console.WriteLine("[rec] Everyplay shown"); }

	internal static void Reset() { _recording = false; }
}

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "]");
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}
}

public class EtceteraAndroidManager : MonoBehaviour
{
	public static event Action<string> alertButtonClickedEvent;

	// The native side reports the label of the clicked button here.
	public static void alertButtonClicked(string positiveButton)
	{
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(positiveButton);
	}
}
