/*
 * Runs one popup in two modes, an exit confirmation or a rating prompt, chosen by Active. The
 * player picks stars and submits. A five-star pick sends them to the store, and any lower pick
 * just closes the popup. OpenRate stamps the time the store was opened, and OnApplicationFocus
 * uses that stamp when the app comes back to decide whether to save "Rate" and thank the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rate : MonoBehaviour, OnBack {
	
	[SerializeField]
	private Text exitText;

	private bool isTypeOfExit;

	[SerializeField]
	private Image[] stars;

	[SerializeField]
	private GameObject ratePanel;

	[SerializeField]
	private GameObject exitPanel;


	[SerializeField]
	private Image submitButtn;

	[SerializeField]
	private Sprite selectedSprite;
	[SerializeField]
	private Sprite notSelectedSprite;

	/// <summary>
	/// Color takes channels from 0 to 1, so each byte value is divided by 255.
	/// </summary>
	private Color selectedCOlor = new Color (255f / 255f, 212f / 255f, 0f / 255f, 1f);
	private Color notSelectedCOlor = new Color (164f / 255F, 164f / 255F, 164f / 255f);
	/// <summary>
	/// A value of -1 means no star is chosen, and Submit ignores it.
	/// </summary>
	private int selectedIndex = -1;

	void Start () {
	
	}

	public void Deactive(){
		BackButton.Instance.Done();
		gameObject.active = false;
	}

	public void Active(bool isTypeOfExit = true){
		SoundManager.Instance.PlaySFX (SFX.popUpOpen);
		BackButton.Instance.SetUp (this);
		gameObject.active = true;

		try{
			// With -1 the first loop in SelectStar runs zero times, so every star turns grey.
			// SelectStar also switches the submit sprite to its selected look, so the next line
			// resets it.
			SelectStar (-1);
			submitButtn.sprite = notSelectedSprite;
		}
		catch(System.Exception e){
			Debug.Log (e.ToString ());
		}
		selectedIndex = -1;
		// Clearing the stamp makes a focus return without a store visit close the popup without
		// thanks.
		openRateTime = default(System.DateTime);

		this.isTypeOfExit = isTypeOfExit;
		if (isTypeOfExit) {
			exitText.text = "EXIT NOW";
			exitPanel.active = true;
			ratePanel.active = false;
		} else {
			exitText.text = "No thanks";
			exitPanel.active = false;
			ratePanel.active = true;
		}
	}
		
	public void Back(){
		GetComponent<Animator> ().SetTrigger ("Close");
		SoundManager.Instance.PlaySFX (SFX.popUpClose);

	}

	public bool IsActive(){
		return gameObject.active;
	}

	public void OnBack(){
		Back ();
	}

	public void Close(){
		if (IsActive ()) {
			SoundManager.Instance.PlaySFX (SFX.clickSFX);
			Back ();
			BackButton.Instance.Back (false);
		}

	}

	public void Quit(){
		if (isTypeOfExit) {
			// In exit mode this button quits the app; in rate mode it only dismisses the popup.
			Application.Quit ();
		}
		else{
			Close ();
		}
	}
		
	public void Review(int option){
	}
		
	public void RateUs(){
		OpenRate ();

	}

	public void SelectStar(int index){
		submitButtn.sprite = selectedSprite;
		selectedIndex = index;
		// Stars up to and including the index are coloured. For example, index 2 colours stars 0
		// to 2 and greys stars 3 and onward.
		for (int i = 0; i <= index; i++) {
			stars [i].color = selectedCOlor;
		}
		for (int i = index + 1; i < stars.Length; i++) {
			stars [i].color = notSelectedCOlor;
		}
	}

	public void Submit(){
		if (selectedIndex != -1) {
			// Index 4 is the fifth star.
			if (selectedIndex >= 4) {
				OpenRate ();
			} else {
				Close ();
			}
			// Logs a rating from 1 to 5.
			FireBaseManager.Instance.LogRateStar (selectedIndex + 1);
		} else {
		}
	}

	private System.DateTime openRateTime;
	public void OpenRate(){
		MasterControl.Instance.ToStore();

		openRateTime = System.DateTime.Now;
	}

	void OnApplicationFocus(bool focus){
		if (IsActive () && focus) {
			var delta = System.DateTime.Now.Subtract (openRateTime);
			// If the store was not opened, or focus returns under 2 seconds after it opened, the
			// panel closes without saving "Rate" or thanking the player.
			if (delta.TotalSeconds < 2 || openRateTime == default(System.DateTime)) {
				Close ();
			} else {
				Close ();

				PlayerPrefs.SetInt ("Rate", 1);
				Controller.Instance.messagePanel.SetUp ("THANKS FOR RATING", "YOUR REVIEW MEANS A LOT", "...");
				Controller.Instance.messagePanel.Active ();
			}
		} else {


		}
	}
}
