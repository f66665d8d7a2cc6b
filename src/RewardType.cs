/// <summary>
/// Picks what MasterControl.OnRewardedAd grants once a rewarded ad pays out.
/// </summary>
public enum RewardType { FreeHint, Hint, Skip };
