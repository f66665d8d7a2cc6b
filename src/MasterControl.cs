/*
 * Wraps ad, purchase, leaderboard and store calls behind one scene singleton that Awake assigns. A
 * rewarded ad is a two-step exchange: ShowRewardedAd stores the reward type, and OnRewardedAd
 * later grants whatever type was stored last. The connection check runs as a coroutine that
 * fetches connectionCheckUrl and shows the message panel when the fetch fails.
 */
using UnityEngine;
using System;
using System.Collections;
using Billing;

/// <summary>
/// Entry point for the outside services: connection check, ads, purchases, leaderboard and store.
/// </summary>
public class MasterControl : MonoBehaviour
{
    public static MasterControl Instance;

    [SerializeField] private string connectionCheckUrl;
    [SerializeField] private ResultPanel resultPanel;

    /// <summary>
    /// The reward that the rewarded ad being shown pays out.
    /// </summary>
    private RewardType rewardType;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LeaderBoardManager.Instance.Init();
    }

    public IEnumerator checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW(connectionCheckUrl);
        yield return www;
        // A non-null error counts as no connection; the fetched content itself is never read.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    public void CheckConnection()
    {
        StartCoroutine(checkInternetConnection((bool isConnected) =>
        {
            if (!isConnected)
            {
                Controller.Instance.messagePanel.Connection();
                Controller.Instance.messagePanel.Active();
            }
        }));
    }

    public void ShowInterstitialAd()
    {
        AdsManager.Instance.ShowInterstitial();
    }

    public void ShowRewardedAd(RewardType type)
    {
        // Stored before the ad is shown so that OnRewardedAd knows what to grant; a second call
        // before the payout overwrites it.
        rewardType = type;
        AdsManager.Instance.ShowRewardedAd();
    }

    public void OnRewardedAd()
    {
        if (rewardType.Equals(RewardType.FreeHint))
        {
            resultPanel.OnWatchAd();
        }
        else if (rewardType.Equals(RewardType.Hint))
        {
            // Hint and Skip each add one to the saved count, then call the matching UI action.
            PrefInfo.SetTotalHint(PrefInfo.GetTotalHint() + 1);
            GameController.Instance.ui.Hint();
        }
        else if (rewardType.Equals(RewardType.Skip))
        {
            PrefInfo.SetTotalSkip(PrefInfo.GetTotalSkip() + 1);
            GameController.Instance.ui.Skip();
        }
    }

    /// <summary>
    /// Product 0 hints, 1 skips, 2 no ads, 3 premium.
    /// </summary>
    public string GetPrice(int product)
    {
        return Store.GetPrice(product);
    }

    public void BuyNoAds()
    {
        Buy(2);
    }

    public void BuyPremium()
    {
        Buy(3);
    }

    private void Buy(int product)
    {
        // Both the no-ads and the premium purchase reach here. A failed purchase changes nothing,
        // while a successful one turns ads off, hides the banner and refreshes the menu.
        if (!Store.Buy(product))
        {
            Debug.Log("The purchase did not go through");
            return;
        }
        PrefInfo.SetAd(false);
        AdsManager.Instance.HideBanner();
        MenuController.Instance.Clean();
    }

    public void ShowLeaderBoard()
    {
        LeaderBoardManager.Instance.ShowLeaderBoardsUI();
    }

    public void ToStore()
    {
        Application.OpenURL(Controller.storeLink);
    }
}
