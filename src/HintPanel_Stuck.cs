/*
 * Shows a popup with hint and skip options and routes each button press to the matching flow.
 * Active registers the panel with BackButton, shows it and calls Init. Init shows each watch-video
 * icon only when the stored hint or skip count is not positive, and fills both price labels from
 * MasterControl. Each action plays a click and closes the panel through Close. It then tells
 * GameController to stop waiting for this panel and hands off to the game UI's hint, skip or
 * purchase step.
 */
using UnityEngine;
using UnityEngine.UI;

// Show when no longer can make any move
public class HintPanel_Stuck : MonoBehaviour, OnBack,ICleanable {
	/// <summary>
	/// The watch video icon Hint.
	/// </summary>
	[SerializeField]
	private Image watchVideoIcon_Hint;
	/// <summary>
	/// The watch video icon skip.
	/// </summary>
	[SerializeField]
	private Image watchVideoIcon_Skip;
	/// <summary>
	/// The hint price text.
	/// </summary>
	[SerializeField]
	private Text hintPriceText;
	/// <summary>
	/// The skip price text.
	/// </summary>
	[SerializeField]
	private Text skipPriceText;
	public void Clean(){}
	void Start()
	{

	}
	public void Deactive()
	{
        BackButton.Instance.Done();
		gameObject.active = false;
	}
	public void Active()
	{
		SoundManager.Instance.PlaySFX(SFX.clickSFX);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
		Init ();
		SoundManager.Instance.PlaySFX(SFX.popUpOpen);

    }

	/// <summary>
	/// Init this panel.
	/// </summary>
	public void Init()
	{
		// A count of zero or less shows the video icon, meaning a video must be watched before a
		// skip can be used.
		if (PrefInfo.GetTotalSkip () > 0) 
		{
			watchVideoIcon_Skip.gameObject.active = false;
		}
		else 
		{
			watchVideoIcon_Skip.gameObject.active = true;
		}
		if (PrefInfo.GetTotalHint () > 0) {
			watchVideoIcon_Hint.gameObject.active = false;
		} else {
			watchVideoIcon_Hint.gameObject.active = true;
		}
		// Price slot 0 is the hint price and slot 1 is the skip price.
		hintPriceText.text = MasterControl.Instance.GetPrice (0);
		skipPriceText.text = MasterControl.Instance.GetPrice (1);
	}

	/// <summary>
	/// Back only fires the Animator's "Close" trigger and a sound, so the GameObject stays active
	/// here.
	/// </summary>
	public void Back()
	{
		GetComponent<Animator>().SetTrigger("Close");
		SoundManager.Instance.PlaySFX(SFX.popUpClose);

	}

	public void Close()
	{
		SoundManager.Instance.PlaySFX(SFX.clickSFX);
		Back ();
        // Close tells BackButton to go back after the panel has started closing.
        BackButton.Instance.Back(false);
	}

    public void OnBack()
    {
        Back();
    }

    public void ShowHint()
	{
		SoundManager.Instance.PlaySFX(SFX.clickSFX);
		Close ();
		GameController.Instance.StopWaitingForStuckHintPanel ();
		GameController.Instance.ui.Hint ();
	}

	public void GetMoreHint()
	{
		SoundManager.Instance.PlaySFX(SFX.clickSFX);
		Close ();
		// The connection check runs before the UI's purchase step, so the panel is already closing
		// when it starts.
		MasterControl.Instance.CheckConnection();
		GameController.Instance.ui.GetMoreHint ();
		GameController.Instance.StopWaitingForStuckHintPanel ();
	}

	public void Skip()
	{
		SoundManager.Instance.PlaySFX(SFX.clickSFX);
		Close ();
		GameController.Instance.StopWaitingForStuckHintPanel ();
		GameController.Instance.ui.Skip ();
	}

	public void GetMoreSkip()
	{
		SoundManager.Instance.PlaySFX(SFX.clickSFX);
		MasterControl.Instance.CheckConnection();
		Close ();
		GameController.Instance.ui.GetMoreSkip ();
		GameController.Instance.StopWaitingForStuckHintPanel ();
	}
}
