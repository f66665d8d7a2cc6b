using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows the end-of-level result. SetUp resets the panel, picks a congratulation line by star
/// count, shows the free-hint button only for three stars and starts the medal animation. NextLevel
/// and Retry each run at most once per showing because of canPress. Setting press cuts the medal
/// animation short. When the finished level ends a chapter, WaitForMessage shows a chapter summary
/// and waits for that message to close before moving on.
/// </summary>
public class ResultPanel : MonoBehaviour,OnBack,ICleanable {

	[SerializeField]
	private Image[] medalImages;

	[SerializeField]
	private Image[] medalImages2;

	[SerializeField]
	private Sprite claimedSprite;

	[SerializeField]
	private Sprite defaultSprite;

	[SerializeField]
	private Text congratText;

	/// <summary>
	/// Set when the player leaves the panel. PrepareMedal checks it and stops.
	/// </summary>
	private bool press;

	private int currentLevel;

	/// <summary>
	/// Cleared by the first NextLevel or Retry so repeated presses do nothing. Clean sets it back.
	/// </summary>
	private bool canPress = true;


	[SerializeField]
	private GameObject replayButton;

	[SerializeField]
	private GameObject freeHintButton;

	public void Clean(){
		canPress = true;
		press = false;
		// Resets exactly three medals, so medalImages2 needs at least three entries.
		for (int i = 0; i < 3; i++) {
			medalImages2 [i].gameObject.active = false;
			medalImages2 [i].color = new Color (1, 1, 1, 1);
			medalImages2 [i].transform.localScale = Vector3.one;
		}
	}

	public void WatchAdFreeHint(){
		if (HintManager.Instance.canWatchAd) {
			MasterControl.Instance.CheckConnection();
			FireBaseManager.Instance.LogFreeHint ();
			MasterControl.Instance.ShowRewardedAd(RewardType.FreeHint);
		}
	}

	public void OnWatchAd(){
		// Clean runs first because it resets canPress, so the NextLevel call below is not blocked.
		// The player gains one hint and the hint timer restarts.
		Clean ();
		HintManager.Instance.justWatchFreeHint = true;
		HintManager.Instance.ResetTimer ();
		HintManager.Instance.GetMoreHint (1);
		NextLevel ();
	}

	public void NextLevel(){
		if (!canPress) {
			return;
		}
		canPress = false;
		// For example, with 20 levels per chapter, level 40 gives 40 % 20 == 0, so the chapter
		// summary is shown.
		if (currentLevel % Controller.GetTotalLevelPerChapter (GameController.Instance.selectedLevelData.mode) == 0) {
			StartCoroutine (WaitForMessage ());
		}
		else{
			GameController.Instance.NextLevel ();
			Close ();
			press = true;
		}
	}

	private static string HexConverter(Color c)
	{
		return "#" + ColorUtility.ToHtmlStringRGBA(c);
	}

	IEnumerator WaitForMessage(){
		// A zero-based chapter index: level 40 with 20 per chapter gives 39 / 20 = 1, which picks
		// themeMaterials[1].
		int chapter = (currentLevel - 1) / Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode);
		string chapterColor = "<color=" + HexConverter (Controller.Instance.themeMaterials [chapter].color) + ">" + Controller.Instance.themeMaterials [chapter].name + "</color>";
		GameMode currentMode = GameController.Instance.selectedLevelData.mode;

		// GetTotalStarForChapter is one-based, hence chapter + 1.
		int totalMedal = PrefInfo.GetTotalStarForChapter (chapter + 1, GameController.Instance.selectedLevelData.mode);
		// Three medals per level make up the chapter maximum.
		int totalMedalInThisChapter = Controller.GetTotalLevelPerChapter (GameController.Instance.selectedLevelData.mode) * 3;
		string nextChapterString=string.Empty;
		try{
			// The last chapter gets no welcome line. Any exception while building the line leaves
			// it empty.
			if (chapter + 1 != Controller.GetTotalChapter (GameController.Instance.selectedLevelData.mode)) {
				if (currentMode.Equals (GameMode.normal)) {
					nextChapterString = "<size=12>Welcome to chapter</size> <size=18><color=" + HexConverter (Controller.Instance.themeMaterials [chapter + 1].color) + ">" + Controller.Instance.themeMaterials [chapter + 1].name + "</color></size>";
				} else if (currentMode.Equals (GameMode.hardest)) {
					// chapter + 2 is the one-based number of the next chapter.
					nextChapterString = "<size=12>Welcome to</size><size=18><color=#F94141> HARDEST " + (chapter + 2) + " </color></size>";
				}
			}
		}
		catch{

		}

		SoundManager.Instance.PlaySFX (SFX.win, 0.5f);
				EffectManager.Instance.FireWork ();
				if (currentMode.Equals (GameMode.normal)) {
						Controller.Instance.messagePanel.SetUp ("CONGRATULATION", 
								"YOU FINISHED CHAPTER <size=14>" + chapterColor + "</size> WITH\n<size=18>" + totalMedal + "/" + totalMedalInThisChapter + " MEDALS</size>", nextChapterString);
				} else if (currentMode.Equals (GameMode.hardest)) {
						Controller.Instance.messagePanel.SetUp ("CONGRATULATION",
								"YOU FINISHED <size=15><color=#F94141>HARDEST " + (chapter + 1) + "</color></size> WITH\n<size=18>" + totalMedal + "/" + totalMedalInThisChapter + " MEDALS</size>", nextChapterString);
				}
		Controller.Instance.messagePanel.Congrat ();
		Controller.Instance.messagePanel.Active ();
		var obj = Controller.Instance.messagePanel.gameObject;
		// Checks once per frame until the message panel is hidden.
		while (obj.active) {
			yield return null;
		}

		yield return null;

		GameController.Instance.NextLevel ();
		Close ();
		press = true;
	}

	public void Retry(){
		if (!canPress) {
			return;
		}
		canPress = false;
		GameController.Instance.Retry ();
		Close ();
		press = true;
	}

	public void SetUp(int level,int totalStar){
		Clean ();
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to 4.
		int index = Random.Range (0, 5);
		if (totalStar != 0) {
			try{
				// The row is the star count minus one. Any lookup error falls back to the default
				// text.
				congratText.text = Controller.congratTexts [totalStar - 1,index].ToUpper();
			}
			catch{
				congratText.text = "Try again later";
			}
		} else {
			congratText.text = "Try again later";
		}
		if (freeHintButton != null) {
			if (totalStar == 3) {
				freeHintButton.active=true;
			} else {
				freeHintButton.active=false;
			}
		}

		StartCoroutine (PrepareMedal (totalStar));
		currentLevel = level;
	}

	IEnumerator MedalPop(int i){
	  	// The medal starts at double scale and fully transparent, then moves 20% of the way to
	  	// scale 1 and full alpha each frame. For example, the scale goes 2, then 1.8, then 1.64,
	  	// and so on.
	  	Transform medal = medalImages2[i].transform;
      	Image image = medalImages2[i];
		medal.gameObject.active = true;
		Color c = image.color;
		c.a = 0;
		image.color = c;
		c.a = 1;
		medal.localScale = new Vector3 (2, 2, 1);
		while (medal.localScale.x > 1.02f) {
			medal.localScale = Vector3.Lerp (medal.localScale, new Vector3 (1, 1), 0.2f);
			image.color = Color.Lerp (image.color, c, 0.2f);
			yield return null;
		}
		// Snaps to the exact final values once the scale is within 1.02.
		medal.localScale = Vector3.one;
		c.a = 1;
		image.color = c;
	}
	IEnumerator PrepareMedal(int totalStar){
		// The value is incremented after each medal, so the medals play medalDown and then the SFX
		// values that follow it, in order.
		int sfx = (int)SFX.medalDown;
	        yield return new WaitForSeconds (0.2f);
			for(int i=0;i<totalStar;i++){
				SoundManager.Instance.PlaySFX ((SFX)sfx,0.3f);
				yield return new WaitForSeconds (0.1f);
				StartCoroutine (MedalPop (i));
				sfx++;
				float timer = 0.3f;
				// Waits 0.3 seconds between medals, checking press every frame so that leaving the
				// panel stops any more medals from appearing.
				while (timer > 0) {
                      if(press){
                          yield break;
                      }
					timer -= Time.deltaTime;
					yield return null;
				}
		}
	}

	void Start () {
	}

	public void Deactive(){
		BackButton.Instance.Done();
		gameObject.active = false;
	}
	

	public void Active(){
		BackButton.Instance.SetUp (this);
		gameObject.active = true;
	}

	public void Back(){
		GetComponent<Animator> ().SetTrigger ("Close");
	}

	public void Close(){
		SoundManager.Instance.PlaySFX (SFX.clickSFX);
		Back ();
		BackButton.Instance.Back (false);
	}

	public void OnBack(){
		NextLevel ();
		Back ();
	}
}
