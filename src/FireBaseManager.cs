/*
 * Wraps Firebase Analytics event logging behind a static Instance. Only the first instance to wake
 * starts Firebase. It runs the async dependency check and, when the result is Available, turns on
 * collection and sets user properties. Each Log method writes a debug line and sends one named
 * event, and swallows any exception from the send. Level-based events pad the level number to
 * three digits. GetValue turns the JSON array in Controller.Instance.json into a list of strings.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Analytics;
using Firebase;
using LitJson;

public class FireBaseManager : MonoBehaviour
{

    public static FireBaseManager Instance { get; set; }

    /// <summary>
    /// Stays UnavailableOther until the async dependency check reports back.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    bool isFetchedCompleted;


    void Awake()
    {
        if (Instance == null)
        {
            Debug.Log("INIT FIREBASE");
            Instance = this;
            Init();
        }
    }

    void Init()
    {
        // The continuation runs after the check finishes, so task.Result is ready without
        // blocking.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
                // Firebase Unity SDK is not safe to use here.
            }

        });


    }


    /// <summary>
    /// Reached only when dependencies are Available. Logging calls made before this point may not
    /// be recorded.
    /// </summary>
    void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

            Debug.Log("Set user properties.");
            // Set the user's sign up method.
            FirebaseAnalytics.SetUserProperty(
              FirebaseAnalytics.UserPropertySignUpMethod,
              "Google");
        // Set the user ID.
        FirebaseAnalytics.SetUserId("uber_user_510");
    }

    /// <summary>
    /// Returns each element of the top-level JSON array as text, so ["a","b"] gives "a" and "b". On
    /// a parse error it logs the exception and returns whatever was collected, possibly an empty
    /// list.
    /// </summary>
    public List<string> GetValue()
    {
        List<string> value = new List<string>();
        try
        {
            JsonData jsonData = JsonMapper.ToObject(Controller.Instance.json);

            for (int i = 0; i < jsonData.Count; i++)
            {
                value.Add(jsonData[i].ToString());
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        return value;
    }

    public void FetchDataAsync()
    {
    }

    void FetchComplete(Task fetchTask)
    {
    }

    /// <summary>
    /// Pads the level to three digits: 5 passes both checks and becomes "005", 42 becomes "042",
    /// 123 stays "123" and 1000 stays "1000". Modes other than normal and hardest send nothing.
    /// </summary>
    public void LogLevel(int level, GameMode mode)
    {
        try
        {
            string clevel = string.Empty;
            if (level < 10)
            {
                clevel += "0";
            }

            if (level < 100)
            {
                clevel += "0";
            }
            clevel += level;

            if (mode.Equals(GameMode.normal))
            {
                Debug.Log("LOG LEVEL " + level);
                FirebaseAnalytics.LogEvent("LEVEL_" + clevel);
            }
            else
            if (mode.Equals(GameMode.hardest))
            {
                Debug.Log("LOG LEVEL HARDEST " + level);
                FirebaseAnalytics.LogEvent("LEVEL_HARDEST_" + clevel);
            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// Same padding as LogLevel, sent as LEVEL_PASSED_ or LEVEL_HARDEST_PASSED_ according to the
    /// mode.
    /// </summary>
    public void LogLevelPassed(int level, GameMode mode)
    {
        try
        {
            Debug.Log("LOG LEVEL PASSED " + level);
            string clevel = string.Empty;
            if (level < 10)
            {
                clevel += "0";
            }

            if (level < 100)
            {
                clevel += "0";
            }
            clevel += level;


            if (mode.Equals(GameMode.normal))
            {
                FirebaseAnalytics.LogEvent("LEVEL_PASSED_" + clevel);
            }else
            if (mode.Equals(GameMode.hardest))
            {
                FirebaseAnalytics.LogEvent("LEVEL_HARDEST_PASSED_" + clevel);
            }

        }
        catch
        {

        }
    }

    /// <summary>
    /// Uses the same three-digit padding, so level 7 sends HINT_LEVEL_007. The mode is not part of
    /// the event name.
    /// </summary>
    public void LogUseHint(int level)
    {
        string clevel = string.Empty;
        if (level < 10)
        {
            clevel += "0";
        }

        if (level < 100)
        {
            clevel += "0";
        }
        clevel += level;

        Debug.Log("LOG USE HINT " + clevel);
        try
        {
            FirebaseAnalytics.LogEvent("HINT_LEVEL_" + clevel);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Padded like the hint event, so level 7 sends SKIP_LEVEL_007.
    /// </summary>
    public void LogUseSkip(int level)
    {
        Debug.Log("LOG USE Skip");
        string clevel = string.Empty;
        if (level < 10)
        {
            clevel += "0";
        }

        if (level < 100)
        {
            clevel += "0";
        }
        clevel += level;
        try
        {
            FirebaseAnalytics.LogEvent("SKIP_LEVEL_" + clevel);
        }
        catch
        {

        }
    }

    /// <summary>
    /// The three premium events print the same debug text; only the event names PREMIUM,
    /// PREMIUM_BANNER and PREMIUM_SETTINGS tell them apart.
    /// </summary>
    public void LogPressPremium()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM");
        }
        catch
        {

        }
    }

    public void LogPressPremiumBanner()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM_BANNER");
        }
        catch
        {

        }
    }


    public void LogPressPremiumSettings()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM_SETTINGS");
        }
        catch
        {

        }
    }

    public void LogPressSettings()
    {
        try
        {
            Debug.Log("LOG SETTINGS");
            FirebaseAnalytics.LogEvent("SETTINGS");
        }
        catch
        {

        }
    }


    public void LogPressHint()
    {

        Debug.Log("LOG HINT");
        try
        {
            FirebaseAnalytics.LogEvent("HINT");
        }
        catch
        {

        }
    }

    public void LogPressSkip()
    {

        Debug.Log("LOG SKIP");
        try
        {
            FirebaseAnalytics.LogEvent("SKIP");
        }
        catch
        {

        }
    }

    public void LogFreeHint(){
        Debug.Log("LOG FREE_HINT");
        try
        {
            FirebaseAnalytics.LogEvent("FREE_HINT");
        }
        catch
        {

        }

    }

    /// <summary>
    /// The top, bottom and current button events all print the same debug text; only the event name
    /// tells them apart.
    /// </summary>
    public void LogTopPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("TOP_BUTTON");
        }
        catch
        {

        }
    }

    public void LogBottomPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("BOTTOM_BUTTON");
        }
        catch
        {

        }

    }

    public void LogToCurrentPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("CURRENT_BUTTON");
        }
        catch
        {

        }
    }

    public void LogWaiting()
    {
        Debug.Log("LOG WAITING");
        try
        {
            FirebaseAnalytics.LogEvent("WAIT_BUTTON");
        }
        catch
        {

        }
    }

    /// <summary>
    /// The index is appended without padding, so 4 sends RATE_STAR_4.
    /// </summary>
    public void LogRateStar(int index)
    {
        Debug.Log("LOG rate star");
        try
        {
            FirebaseAnalytics.LogEvent("RATE_STAR_" + index);
        }
        catch
        {

        }
    }

    /// <summary>
    /// The key is appended as given, so it becomes part of the event name.
    /// </summary>
    public void LogMessage(string key)
    {
        Debug.Log("LOG mess");
        try
        {
            FirebaseAnalytics.LogEvent("CLICK_NOTI_" + key);
        }
        catch
        {

        }
    }

    public void LogPressHardestMode()
    {
        Debug.Log("LOG hard");
        try
        {
            FirebaseAnalytics.LogEvent("PRESS_HARDEST_MODE");
        }
        catch
        {

        }
    }

}
