/*
 * Singleton set in Awake. Init probes for a connection by requesting a web page in a coroutine and
 * calls Connect only if the request ends without an error. ShowLeaderBoardsUI submits the classic
 * score before opening the platform leaderboard UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class LeaderBoardManager : MonoBehaviour {
	/// <summary>
	/// The instance.
	/// </summary>
	public static LeaderBoardManager Instance;
	[SerializeField]
	private string LEADERBOARD_SCORE_CLASSIC;
	void Awake()
	{
		Instance = this;
	}
	public void Init()
	{
		StartCoroutine(checkInternetConnection((isConnected) =>{
			if (isConnected)
			{
				Connect();
			}
		}));
	}
	private IEnumerator checkInternetConnection(Action<bool>action)
	{
		WWW www = new WWW("http://google.com");
		yield return www;
		// Any non-null error string is reported as not connected.
		if (www.error != null)
		{
			action(false);
		}
		else
		{
			action(true);
		}
	}
	private void Connect()
	{
	}

	public void ShowLeaderBoardsUI()
	{
		SubmitScoreClassic ();
		Social.ShowLeaderboardUI ();
	}

	public void SubmitScoreClassic()
	{
    }
}
