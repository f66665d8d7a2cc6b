using UnityEngine;

/// <summary>
/// Holds the wait between free-hint ads.
/// </summary>
public class HintManager : MonoBehaviour
{
    public static HintManager Instance;

    /// <summary>
    /// Seconds of game time between two free-hint ads.
    /// </summary>
    [SerializeField] private float waitTime = 60f;
    private float lastResetTime;

    public bool justWatchFreeHint;

    /// <summary>
    /// True at start and again once waitTime has passed since the last ResetTimer.
    /// </summary>
    public bool canWatchAd
    {
        get { return Time.time - lastResetTime >= waitTime; }
    }

    void Awake()
    {
        Instance = this;
        lastResetTime = -waitTime;
    }

    public void ResetTimer()
    {
        lastResetTime = Time.time;
    }

    public void GetMoreHint(int n)
    {
        PrefInfo.SetTotalHint(PrefInfo.GetTotalHint() + n);
    }
}
