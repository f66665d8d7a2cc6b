/*
 * Fires the "Highlighted" trigger on the hint or skip button animator to draw attention to that
 * button.
 */
using UnityEngine;

public class SnailInGame : MonoBehaviour {
	[SerializeField]
	private Animator hintBtn;
	[SerializeField]
	private Animator skipBtn;

	void Start () {
	
	}

	public void ShakeHint(){
		hintBtn.SetTrigger ("Highlighted");
	}
	public void ShakeSkip(){
		skipBtn.SetTrigger ("Highlighted");
	}
}
