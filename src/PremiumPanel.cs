/*
 * Shows the premium-purchase popup. Active logs the press, plays a sound, registers the panel with
 * BackButton and fills the price from MasterControl.GetPrice(3). Back plays the close animation,
 * and Close also tells BackButton to step back. Deactive hides the panel and releases BackButton.
 * GetPremium closes the popup before starting the purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumPanel : MonoBehaviour,OnBack,ICleanable {

	[SerializeField]
	private Text priceText;

	public void Clean(){
	}

	void Start () {
		
	}

	public void Deactive(){
		BackButton.Instance.Done();
		gameObject.active = false;
	}

	public void Active(){
		FireBaseManager.Instance.LogPressPremium ();
		SoundManager.Instance.PlaySFX (SFX.popUpOpen);
		BackButton.Instance.SetUp (this);
		gameObject.active = true;
		Init ();
	}

	public void Init(){
		priceText.text=MasterControl.Instance.GetPrice (3);
	}

	public void Back(){
		GetComponent<Animator> ().SetTrigger ("Close");
		SoundManager.Instance.PlaySFX (SFX.popUpClose);
	}

	public void Close(){
		Back ();
		BackButton.Instance.Back (false);
	}

	public void OnBack(){
		Back ();
	}

	public void GetPremium(){
		Close ();
		MasterControl.Instance.BuyPremium ();
		MasterControl.Instance.CheckConnection ();
	}
}
