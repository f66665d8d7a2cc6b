/*
 * Shows or hides its own game object depending on whether ads are in use, checking on Start and
 * again whenever Clean is called.
 */
using UnityEngine;


public class AdsPlacement : MonoBehaviour, ICleanable
{
    public AdsPlacement()
    {

    }

    public void Clean()
    {
        if (PrefInfo.IsUsingAd())
            this.gameObject.active = true;
        else
            this.gameObject.active = false;
    }

    public void LogPress()
    {
        FireBaseManager.Instance.LogPressPremiumBanner();
    }

    void Start()
    {
        Clean();
    }
}
