/*
 * Singleton that calls static methods on a native Android Java class and preloads a sync game info
 * record, a name plus a texture, for later display. PreloadSync clears the current info, asks the
 * native side to preload, and starts a coroutine that polls IsSyncReady once per second for up to
 * TIME_OUT seconds. It then fetches the info as JSON, fills missing fields with the serialized
 * defaults, and may download the icon texture in a second coroutine. In the editor no native call
 * is made: bool queries return true and string queries return empty, so the info falls back to the
 * defaults. Callers poll IsSyncDataReady to learn when the record is usable.
 */
using System;
using System.Collections;
using UnityEngine;

public class SlibBridge : BaseGenericSingleton<SlibBridge> {
    public string defaultGameName;
    public Texture2D defaultTexture;
    /// <summary>
    /// Seconds, compared against Time.time in LoadSyncInfo.
    /// </summary>
    private const float TIME_OUT = 20.0f;
    private SyncGameInfo currentSyncInfo;
    private float startLoadTime;
    private bool preloadStoped;

    /// <summary>
    /// The setter copies every non-null value into LastSyncInfo, so clearing the current info at
    /// the start of a preload keeps the previous record available.
    /// </summary>
    private SyncGameInfo CurrentSyncInfo {
        get {
            return this.currentSyncInfo;
        }
        
        set {
            this.currentSyncInfo = value;
            if (value != null) {
                this.LastSyncInfo = value;
            }
        }
    }

    public SyncGameInfo LastSyncInfo {
        get;
        private set;
    }

    #region Unity
    /// <summary>
    /// When the native side reports a notification sync, IsNeedToShowAdAfterStart is set and a
    /// preload starts at once.
    /// </summary>
    protected void Start() {
        if (SlibBridge.IsNotificationSync()) {
            this.IsNeedToShowAdAfterStart = true;
            this.PreloadSync();
        }
    }
    #endregion

    #region Public

    public bool IsNeedToShowAdAfterStart {
        get;
        private set; 
    }

    private static string GetAdditionalSyncInfo() {
        return CallStaticString("GetAdditionalSyncInfo");
    }

    public static string GetConfig() {
        return CallStaticString("GetConfig");
    }

    public static bool IsNotificationSync() {
        return CallStaticBool("IsNotificationSync");
    }

    public static bool IsGoogleTagManagerReady() {
        return CallStaticBool("IsGTMReady");
    }

    public static bool IsSyncReady() {
        return CallStaticBool("IsSyncReady");
    }

    public static void LaunchRater() {
        CallStatic("LaunchRater", true);
    }

    public static void LaunchSync() {
        CallStatic("LaunchSync", true);
    }

    public static void SendEvent(string eventName, long optInfo) {
        CallStatic("SendEvent", false, eventName, optInfo);
    }

    /// <summary>
    /// For example, info that has been parsed while its icon is still downloading gives false here,
    /// but true when withTexture is false.
    /// </summary>
    public bool IsSyncDataReady(bool withTexture = true) {
        if (this.CurrentSyncInfo != null) {
            if (this.CurrentSyncInfo.texture != null || !withTexture) {
                return true;
            }
        }
        return false;
    }

    private IEnumerator LoadSyncInfo() {
        if (!this.preloadStoped) {
            startLoadTime = Time.time;
            // The loop stops when the native side reports ready, when StopPreload runs from
            // elsewhere, or on timeout: with a start at 3 s, the check after about 24 s exceeds 20
            // s and stops the preload, so no info is fetched and CurrentSyncInfo stays null.
            while (!SlibBridge.IsSyncReady() && !this.preloadStoped) {
                if (Time.time - startLoadTime > SlibBridge.TIME_OUT) {
                    StopPreload();
                    break;
                }
                yield return new WaitForSeconds(1);
            }

            // Checked again because the stop may have come from the timeout or from an outside
            // call during the wait.
            if (!this.preloadStoped) {
                string info = SlibBridge.GetAdditionalSyncInfo();
                DeserealizeAndLoadTexture(info);
            }
        }
    }

    public void StopPreload() {
        preloadStoped = true;
        startLoadTime = -1;
    }

    /// <summary>
    /// Clearing the current info makes IsSyncDataReady return false until new data arrives.
    /// </summary>
    public void PreloadSync() {
        Logger.Log("PreloadSync", "ADVERTIZER");
        this.preloadStoped = false;
        this.CurrentSyncInfo = null;
        SlibBridge.CallStatic("PreloadSync", true);
        StartCoroutine(LoadSyncInfo());
    }
    #endregion

    #region Private

    /// <summary>
    /// Errors are reported only when sendError is true; SendEvent itself passes false, so a failing
    /// SendEvent call does not report through itself again.
    /// </summary>
    private static void CallStatic(string methodName, bool sendError, params object[] args) {
        if (!Application.isEditor) {
            try {
				AndroidJavaClass syncBridge = new AndroidJavaClass("com.lanrizo.slib.Bridge");
                syncBridge.CallStatic(methodName, args);
            } catch (Exception e) {
				if (sendError) {
					SendEvent("error during slib bridge function call", 100L);
                    Logger.LogError(e.Message);
				}
            }
        }
    }

    /// <summary>
    /// The native side returns an int, and any value above zero counts as true; a failed call gives
    /// false and the editor always gives true.
    /// </summary>
    private static bool CallStaticBool(string methodName, params object[] args) {
        if (!Application.isEditor) {
            try {
                AndroidJavaClass syncBridge = new AndroidJavaClass("com.lanrizo.slib.Bridge");
                int result = syncBridge.CallStatic<int>(methodName);
                return result > 0;
            } catch (Exception e) {
				SendEvent("error during slib bridge function call", 100L);
                Logger.LogError(e.Message);
                return false;
            }
        } else {
            return true;
        }
    }

    /// <summary>
    /// Both the editor and a failed call give an empty string.
    /// </summary>
    private static string CallStaticString(string methodName) {
        if (!Application.isEditor) {
            try {
                AndroidJavaClass syncBridge = new AndroidJavaClass("com.lanrizo.slib.Bridge");
                return syncBridge.CallStatic<string>(methodName);
            } catch (Exception e) {
				SendEvent("error during slib bridge function call", 100L);
                Logger.LogError(e.Message);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Empty info and unparsable JSON both fall back to the default record. Otherwise a missing
    /// name takes defaultGameName, and a missing texture takes defaultTexture when there is no icon
    /// URL or is downloaded when there is one. Each fallback sends its own error event.
    /// </summary>
    private void DeserealizeAndLoadTexture(string info) {
        if (!string.IsNullOrEmpty(info)) {
            JSONSerializer serializer = new JSONSerializer();
            try {
                this.CurrentSyncInfo = serializer.Deserialize<SyncGameInfo>(info);
            } catch (Exception) {
				SendEvent(Constants.Errors.E_113, 113L);
                this.CurrentSyncInfo = GetDefaultSyncInfo();
            }

            if (string.IsNullOrEmpty(this.CurrentSyncInfo.name)) {
                SendEvent(Constants.Errors.E_114, 114L);
                this.CurrentSyncInfo.name = defaultGameName;
            }

            if (this.CurrentSyncInfo.texture == null) {
                if (string.IsNullOrEmpty(this.CurrentSyncInfo.icon)) {
                    SendEvent(Constants.Errors.E_115, 115L);
                    this.CurrentSyncInfo.texture = defaultTexture;
                } else {
                    StartCoroutine(LoadTexture(this.CurrentSyncInfo.icon));
                }
            }
        } else {
            SendEvent(Constants.Errors.E_112, 112L);
            this.CurrentSyncInfo = GetDefaultSyncInfo();
        }
    }

    private SyncGameInfo GetDefaultSyncInfo() {
        return new SyncGameInfo() {
            texture = this.defaultTexture,
            name = this.defaultGameName
        };
    }

    /// <summary>
    /// The null checks are needed because PreloadSync may clear the current info while the download
    /// is running; the texture goes to whatever record is current when it finishes.
    /// </summary>
    private IEnumerator LoadTexture(string url) {
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
			if (this.CurrentSyncInfo != null) {
				this.CurrentSyncInfo.texture = www.texture;
			}
        } else {
			if (this.CurrentSyncInfo != null) {
				this.CurrentSyncInfo.texture = defaultTexture;
			}
            SendEvent(Constants.Errors.E_116, 116L);
        }
        // Releases the request once its texture or error has been used.
        www.Dispose();
    }
    #endregion
}
