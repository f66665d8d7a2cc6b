/*
 * A popup that plays a sound when shown. Back and OnBack start its Close animation with a closing
 * sound. Close does this only while the object is active, and Deactive hides it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ConnectionCheckUI : MonoBehaviour {

    public ConnectionCheckUI()
    {
        
    }

    public void Deactive()
    {
        this.gameObject.active = false;
    }
    public void Active(bool isTypeOfExit = true)
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1);
        this.gameObject.active = true;
    }
    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1);
    }

    public bool IsActive()
    {
        return this.gameObject.active;
    }

    public void OnBack()
    {
        Back();
    }

    public void Close()
    {
        if (IsActive())
            Back();
    }
}
