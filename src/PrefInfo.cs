/*
 * Keeps the player's saved progress and settings in PlayerPrefs: the ad flag, hint and skip
 * counts, finished flags, best star counts and the selected level. Normal and hardest modes use
 * separate key prefixes, so their progress is stored apart. Totals are built from per-level reads:
 * GetTotalStar adds chapters, each chapter adds its levels, and GetTotalFinishedLevel counts
 * finished levels, which in turn unlocks hardest mode. When Controller.TEST_MODE is on, the level
 * and hint checks report true. A mode other than normal or hardest makes the getters fall through
 * to their defaults and the setters write nothing.
 */
using UnityEngine;

public class PrefInfo {

	public static PrefInfo Instance;
	public PrefInfo(){
	}

	/// <summary>
	/// Creates the shared instance on the first call. The static methods below never use it.
	/// </summary>
	public static PrefInfo GetInstance(){
		if(Instance==null){
			Instance = new PrefInfo();
		}
		return Instance;
	}

	public static bool IsUsingAd(){
		// The default is 1, so ads count as on until SetAd(false) stores 0.
		int useAd = PlayerPrefs.GetInt ("Ads",1);
		if (useAd == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetAd(bool use){
		PlayerPrefs.SetInt ("Ads",use?1:0);
	}

	public static bool IsHardestModeUnlocked(){
		int finishNumber = GetTotalFinishedLevel (GameMode.normal);
		// Hardest mode unlocks once the count of finished normal levels reaches
		// Controller.hardestModeUnlockLevel.
		if (finishNumber >= Controller.hardestModeUnlockLevel) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetLevelHint(int level, GameMode mode){
		if (mode.Equals (GameMode.normal)) {
			PlayerPrefs.SetInt ("Hint_Level" + level, 1);
		} else if (mode.Equals (GameMode.hardest)) {
			PlayerPrefs.SetInt ("Hint_Hardest_Level" + level, 1);
		}
	}

	public static bool IsHintUsedForThisLevel(int level, GameMode mode){
		if (Controller.TEST_MODE) {
			return true;
		}
		if (mode.Equals (GameMode.normal)) {
			// These normal-mode levels always report their hint as used, whatever is saved.
			if (level == 1 || level == 2 || level == 6 || level == 16 || level == 21||level==27 || level==57 || level==31 || level==85) {
				return true;
			}
			int i = PlayerPrefs.GetInt ("Hint_Level" + level, 0);
			if (i == 1) {
				return true;
			} else {
				return false;
			}
		} else if (mode.Equals (GameMode.hardest)) {
			int i = PlayerPrefs.GetInt ("Hint_Hardest_Level" + level, 0);
			if (i == 1) {
				return true;
			} else {
				return false;
			}
		}

		return false;
	}

	public static int GetTotalHint(){
		// A player with no saved value starts with one hint.
		return PlayerPrefs.GetInt ("TotalHint",1);
	}

	public static void SetTotalHint(int total){
		 PlayerPrefs.SetInt ("TotalHint",total);
	}

	public static int GetTotalSkip(){
		// A player with no saved value starts with one skip.
		return PlayerPrefs.GetInt ("TotalSkip",1);
	}

	public static int GetTotalFinishedLevel(GameMode mode){
		int total = 0;
		if (mode.Equals (GameMode.normal)) {
			// Levels are numbered from 1 to Controller.totalLevel, so level 0 is never counted
			// here.
			for (int i = 1; i <= Controller.totalLevel; i++) {
				if (IsThisLevelUnlocked (i, mode)) {
					total++;
				}
			}
		} else if (mode.Equals (GameMode.hardest)) {
			for (int i = 1; i <= Controller.totalHardestLevel; i++) {
				if (IsThisLevelUnlocked (i, mode)) {
					total++;
				}
			}
		}
		return total;
	}

	public static void SetTotalSkip(int total){
		PlayerPrefs.SetInt ("TotalSkip", total);
	}

	public static bool IsThisLevelUnlocked(int level, GameMode mode){
		if (Controller.TEST_MODE) {
			return true;
		}
		if (mode.Equals (GameMode.normal)) {
			// In normal mode, level 0 always counts as unlocked even though nothing ever saves it.
			if (level == 0) {
				return true;
			}
			int i = PlayerPrefs.GetInt ("Finish_Level" + level, 0);
			if (i == 1) {
				return true;
			} else {
				return false;
			}
		} else if (mode.Equals (GameMode.hardest)) {
			int i = PlayerPrefs.GetInt ("Finish_Hardest_Level" + level, 0);
			if (i == 1) {
				return true;
			} else {
				return false;
			}
		}
		return false;

	}

	public static int GetTotalStarForLevel(int level,GameMode mode){
		if (mode.Equals (GameMode.normal)) {
			return PlayerPrefs.GetInt ("TotalStar_Level" + level, 0);
		} else if (mode.Equals (GameMode.hardest)) {
			return PlayerPrefs.GetInt ("TotalStar_Hardest_Level" + level, 0);
		}
		return 0;
	}

	public static int GetTotalStarForChapter(int chapter, GameMode mode){
		int total = 0;
		if (mode.Equals (GameMode.normal)) {
			for (int i = 1; i <= Controller.totalLevelPerChapter; i++) {
				// Chapters are one-based. For example, with 20 levels per chapter, chapter 2 adds
				// levels 21 to 40.
				total += GetTotalStarForLevel ((chapter - 1) * Controller.totalLevelPerChapter + i, mode);
			}
		} else if (mode.Equals (GameMode.hardest)) {
			for (int i = 1; i <= Controller.totalHardestLevelPerChapter; i++) {
				total += GetTotalStarForLevel ((chapter - 1) * Controller.totalHardestLevelPerChapter + i, mode);
			}
		}
		return total;
	}

	public static int GetTotalStar(GameMode mode){
		int total = 0;
		// Adds up every chapter from 1 to Controller.GetTotalChapter(mode).
		for (int i = 1; i <= Controller.GetTotalChapter (mode); i++) {
			total += GetTotalStarForChapter(i, mode);
		}
		return total;
	}

	public static void SetSelectedLevel(int level, GameMode mode){
		if (mode.Equals (GameMode.normal)) {
			PlayerPrefs.SetInt ("SelectedLevel", level);
		} else if (mode.Equals (GameMode.hardest)) {
			PlayerPrefs.SetInt ("SelectedHardestLevel",level);
		}
	}

	public static int GetSelectedLevel(GameMode mode){
		if (mode.Equals (GameMode.normal)) {
			// Falls back to level 1 when no selection has been saved.
			return PlayerPrefs.GetInt ("SelectedLevel", 1);
		} else if (mode.Equals (GameMode.hardest)) {
			return PlayerPrefs.GetInt ("SelectedHardestLevel",1);
		}
		return 1;
	}

	public static void SetLevelFinished(int level, GameMode mode){
		
		if (mode.Equals (GameMode.normal)) {
			PlayerPrefs.SetInt ("Finish_Level" + level, 1);
		} else if (mode.Equals (GameMode.hardest)) {
			PlayerPrefs.SetInt ("Finish_Hardest_Level" + level, 1);
		}
	}

	public static void SetTotalStarForLevel(int level, int total,GameMode mode){
		
		int prevTotal = GetTotalStarForLevel (level, mode);
		// Only a higher score is written, so the best result is kept. For example, a saved 2 stays
		// 2 after a later run earns 1.
		if (prevTotal < total) {
			if (mode.Equals (GameMode.normal)) {
				PlayerPrefs.SetInt ("TotalStar_Level" + level, total);
			} else if (mode.Equals (GameMode.hardest)) {
				PlayerPrefs.SetInt ("TotalStar_Hardest_Level" + level, total);
			}
		} 
	}


}
