/*
 * Sends log messages both to Unity's console and to an on-screen GUIText. The static Log,
 * LogWarning and LogError methods raise a private static event, then call the matching Debug
 * method. Each Logger instance subscribes in Awake and appends every message as a new line of its
 * text. Messages logged while no Logger is awake reach only the console.
 */
using UnityEngine;

public class Logger : MonoBehaviour
{
    private delegate void LogEvent(object message);
    private static event LogEvent OnLogUpdateEvent;
    
    /// <summary>
    /// Used as the local position of the child text object. The legacy GUIText reads position in
    /// viewport units from 0 to 1, so with the parent at the origin the default sits at the left
    /// edge, three quarters up.
    /// </summary>
    public Vector2 Position = new Vector2(0.01f,0.75f);
    private GUIText _gText = null;

    void Awake()
    {
        GameObject logDisplay = new GameObject("LogDisplay");
        logDisplay.transform.parent = transform;
        _gText = logDisplay.AddComponent<GUIText>();
        logDisplay.transform.localPosition = Position;
        _gText.fontSize = 24;
        // LowerLeft anchoring keeps the text's bottom at Position, so appended lines push it
        // upward.
        _gText.anchor = TextAnchor.LowerLeft;
        OnLogUpdateEvent += LogDisplay_OnDisplayLogUpdateEvent;
    }
    
    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling into a destroyed instance's GUIText.
        OnLogUpdateEvent -= LogDisplay_OnDisplayLogUpdateEvent;
    }

    private void LogDisplay_OnDisplayLogUpdateEvent(object message)
    {
        // Each message is prefixed with a newline, so each one gets its own line.
        _gText.text += "\n"+message;
    }
    
    public static void Log(object message)
    {
        Log(message, null);
    }
    
    public static void Log(object message, UnityEngine.Object context)
    { 
        updateDisplayLogs(message);
        // UnityEngine.Object overloads both == and the bool conversion used in the overloads
        // below. A destroyed context therefore counts as absent, and the call without context is
        // used.
        if(context != null)
            Debug.Log(message, context);
        else
            Debug.Log(message);
    }
    
    public static void LogWarning(object message)
    {
        LogWarning(message, null);
    }
    
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        updateDisplayLogs(message);
        if(context)
            Debug.LogWarning(message, context);
        else
            Debug.LogWarning(message);
    }
    
    public static void LogError(object message)
    {
        LogError(message, null);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        updateDisplayLogs(message);
        if(context)
            Debug.LogError(message, context);
        else
            Debug.LogError(message);
    }
    
    private static void updateDisplayLogs(object message)
    {
        if(OnLogUpdateEvent != null)
            OnLogUpdateEvent(message);
    }
    
}
