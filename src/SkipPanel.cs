/*
 * Shows the skip popup. Init shows the watch-video icon only when no skips are stored and fills
 * the price from MasterControl.GetPrice(1). UseSkip goes ahead when an ad can be watched or a skip
 * remains; otherwise the press does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipPanel : MonoBehaviour, OnBack,ICleanable {
	
	[SerializeField]
	private Image watchVideoIcon;
	[SerializeField]
	private Text skipPriceText;

	public void Clean(){
	
	}

	void Start () {
		
	}

	public void Deactive(){
		BackButton.Instance.Done();
		// Hiding the popup lets the game UI take presses again.
		GameController.Instance.ui.canPress = true;
		gameObject.active = false;
	}


	public void Active(){
		BackButton.Instance.SetUp (this);
		SoundManager.Instance.PlaySFX (SFX.popUpOpen);
		gameObject.active = true;
		Init ();
	}

	public void Init(){
			if (PrefInfo.GetTotalSkip () > 0) {
				watchVideoIcon.gameObject.active = false;
			} else {
				watchVideoIcon.gameObject.active = true;
			}
		skipPriceText.text=MasterControl.Instance.GetPrice (1);
	}

	public void Back(){
		GetComponent<Animator> ().SetTrigger ("Close");
		SoundManager.Instance.PlaySFX (SFX.popUpClose);
	}

	public void Close(){
		SoundManager.Instance.PlaySFX (SFX.clickSFX);
		Back ();
		BackButton.Instance.Back (false);
	}

	public void OnBack(){
		Back ();
	}

	public void GetMoreSkip(){
		MasterControl.Instance.CheckConnection ();
		SoundManager.Instance.PlaySFX (SFX.clickSFX);
		Close ();
		GameController.Instance.ui.GetMoreSkip ();
	}

	public void UseSkip(){
		if (HintManager.Instance.canWatchAd || PrefInfo.GetTotalSkip() > 0) {
			Close ();
			GameController.Instance.ui.Skip ();
		}
	}
}
