/*
 * A popup offering to switch to hardest mode now or later. Active registers it with BackButton
 * before showing it. Close plays a click, starts the Close animation and calls
 * BackButton.Back(false), which pops the popup without calling OnBack again. Deactive tells
 * BackButton the press is finished.
 */
using UnityEngine;

public class ConfirmPanel : MonoBehaviour, OnBack , ICleanable
{
    bool press = false;
    bool canPress = true;

    public void Clean()
    {
        canPress = true;
        press = false;
    }

    /// <summary>
    /// Closes the game view if it is active, then switches the menu to hardest mode and returns the
    /// menu to its top.
    /// </summary>
    public void TryNow()
    {
        Close();
        if (GameController.Instance.gameObject.active)
            GameController.Instance.Close();
        MenuController.Instance.HardestMode();
        MenuController.Instance.BackToTop();
    }
    public void Later()
    {
        Close();
    }

    void Start()
    {

    }

    public bool IsActive()
    {
        return gameObject.active;
    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.active = false;
    }
    public void Active()
    {
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
    }

    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1);
        Back();
        BackButton.Instance.Back(false);
    }

    public void OnBack()
    {
        Back();
    }
}
