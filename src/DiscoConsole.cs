/*
 * Shows an in-game log with colour tags on a UILabel, plus a pool-size and frame-rate readout.
 * Awake keeps one static Instance and destroys duplicate objects. While the console is enabled,
 * Unity errors and exceptions are forwarded into Log. Log checks the GameManager switch and the
 * per-category filters. AddMsg then appends a tagged line to a capped list and rewrites the whole
 * label. Update keeps a smoothed frame time, which the UpdateStats coroutine prints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiscoConsole : MonoBehaviour {

    public UILabel textBox;
    public UILabel fpsCounter;

    public bool debugLogAsWell;

    /// <summary>
    /// Smoothed frame time in seconds; Update moves it 10% of the way toward each frame's unscaled
    /// delta, and fps is its inverse.
    /// </summary>
    float deltaTime = 0.0f;
    float fps;
    /// <summary>
    /// AddMsg drops the oldest entry once the list grows past this size, so the label shows at most
    /// 25 lines.
    /// </summary>
    const int MAX_LOG_ENTRIES = 25;
    List<string> msgList = new List<string>();

    [Header("Filter Options")]
    public bool showDefaultMessages = true;
    public bool showDeathInfo = true;
    public bool showGooglePlay = true;
    public bool showGameCenter = true;
    public bool showOneSignal = true;
    public bool showPurchasing = true;
    public bool showAppsFlyer = true;
    public bool showFireBase = true;
    public bool showFyber = true;
    public bool showFacebook = true;

    public static DiscoConsole Instance = null;

    public enum DiscoLogType { Normal, Error, DeathInfo, GooglePlay, OneSignal, Purchasing, AppsFlyer, FireBase, Fyber, Facebook, GameCenter }
    /// <summary>
    /// Colour for message bodies and for untagged messages, written in the label's [RRGGBBAA] tag
    /// form.
    /// </summary>
    const string DEFAULT_COLOR_TAG = "FFD800FF";
    
    public void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            // Destroys the whole GameObject of a second console, so only the first console's
            // Instance and label stay in use.
            Destroy(gameObject);
        }
    }

    void OnEnable() {
        // Paired with the unsubscribe in OnDisable so the handler is not left attached to the
        // static event.
        Application.logMessageReceived += ConsoleIntercept;
    }

    void OnDisable() {
        Application.logMessageReceived -= ConsoleIntercept;
    }

    void ConsoleIntercept(string logString, string stackTrace, LogType type) {
        // Only errors and exceptions are mirrored, with the stack trace appended after a space.
        // Debug.Log calls, including the ones AddMsg makes when debugLogAsWell is set, arrive as
        // LogType.Log and are ignored, so no feedback loop forms.
        if (type == LogType.Error || type == LogType.Exception) {
            Log(logString + " " + stackTrace, DiscoConsole.DiscoLogType.Error);
        }
    }

    // Use this for initialization
    void Start() {
        // Read once at start: if showStats is off now, the stats coroutine never starts, even if
        // showStats is turned on later.
        if (GameManager.Instance.showStats) {
            fpsCounter.gameObject.SetActive(true);
            StartCoroutine(UpdateStats());
        }
    }

    IEnumerator UpdateStats() {
        // The label refreshes every 0.1 s; the loop ends once showStats turns false, and nothing
        // here restarts it.
        while (GameManager.Instance.showStats) {
            fpsCounter.text = "PoolSize: " + PoolManager.Instance.PoolSize + "\nFPS: " + fps.ToString("F0");
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Log(string message, DiscoLogType type = DiscoLogType.Normal) {

        // With console logging off, every message is dropped, errors included; when it is on, the
        // text box is activated on each call.
        if (GameManager.Instance.enableDiscoConsoleLogging) {
            textBox.gameObject.SetActive(true);
        }
        else {
            return;
        }

        switch (type) {
            case DiscoLogType.GooglePlay:
                if (showGooglePlay) {
                    AddMsg(message, "Google Play", "FF4400FF");
                }
                break;
            case DiscoLogType.GameCenter:
                if (showGameCenter) {
                    AddMsg(message, "GameCenter", "2EE700FF");
                }
                break;
            case DiscoLogType.OneSignal:
                if (showOneSignal) {
                    AddMsg(message, "OneSignal", "00E114FF");
                }
                break;
            case DiscoLogType.AppsFlyer:
                if (showAppsFlyer) {
                    AddMsg(message, "AppsFlyer", "0061FFFF");
                }
                break;
            case DiscoLogType.Fyber:
                if (showFyber) {
                    AddMsg(message, "Fyber", "00FFFFFF");
                }
                break;
            case DiscoLogType.FireBase:
                if (showFireBase) {
                    AddMsg(message, "FireBase", "FF6F00FF");
                }
                break;
            case DiscoLogType.Purchasing:
                if (showPurchasing) {
                    AddMsg(message, "Purchasing", "00FFFFFF");
                }
                break;
            case DiscoLogType.Facebook:
                if (showFacebook) {
                    AddMsg(message, "Facebook", "FF4400FF");
                }
                break;
            case DiscoLogType.Normal:
                if (showDefaultMessages) {
                    AddMsg(message, string.Empty, DEFAULT_COLOR_TAG);
                }
                break;
            case DiscoLogType.DeathInfo:
                if (showDeathInfo) {
                    AddMsg(message, "DeathInfo", "FF4400FF");
                }
                break;
            // Errors skip the category filters and are always added.
            case DiscoLogType.Error:
                AddMsg(message, "Error", "FF4400FF");
                break;
        }
    }

    void AddMsg(string message, string type, string color) {

        // Untagged messages get no separator. Example: AddMsg("hi", "Error", "FF4400FF") stores
        // "[FF4400FF]Error: [FFD800FF]hi", while a Normal message stores "[FFD800FF][FFD800FF]hi".
        string colon = (string.IsNullOrEmpty(type)) ? string.Empty : ": ";

        msgList.Add("[" + color + "]" + type + colon + "[" + DEFAULT_COLOR_TAG + "]" + message);

        if (debugLogAsWell) {
            Debug.Log(type + colon + message);
        }

        // The trim runs after the add, so the 26th message pushes out the first.
        if (msgList.Count > MAX_LOG_ENTRIES) {
            msgList.RemoveAt(0);
        }

        // The label text is rebuilt from every stored line on each message, with a newline after
        // each line.
        string logText = string.Empty;
        for (int i = 0; i < msgList.Count; i++) {
            logText += msgList[i] + "\n";
        }
        textBox.text = logText;
    }

    public void ClearLog() {
        msgList.Clear();
        textBox.text = string.Empty;
    }

    // Update is called once per frame
    void Update() {
        if (GameManager.Instance.showStats) {
            // Example: with deltaTime at 0.020 and a 0.030 s frame, deltaTime becomes 0.021 and
            // fps about 47.6. Because the average starts from 0, early readings run high until it
            // settles.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
            fps = 1.0f / deltaTime;
        }
    }

}
