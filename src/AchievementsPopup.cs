/*
 * Achievement popup. Start localizes the hidden-achievements title and initializes cells with
 * indices 1 to 18, so m_AchievementCell needs at least 18 entries. Open subscribes to the Google
 * Play connection result, then either starts a connection or, when already connected, submits the
 * saved counters to the leaderboards. Close removes that subscription and hides the popup.
 */
using UnityEngine;

public class AchievementsPopup : MonoBehaviour
{
	[SerializeField] GameObject m_GoogleBtn;
	[SerializeField] GameObject m_AppleBtn;


	[SerializeField] AchievementsCell[] m_AchievementCell;
	[SerializeField] UILabel m_hiddenLabel;


	void Start()
	{
		if(!m_GoogleBtn.activeSelf)	NGUITools.SetActive(m_GoogleBtn, true);

		m_hiddenLabel.text = LocalTable.text("ACHIEVEMENT_HIDDEN_TITLE");
		for(int i=0; i<18; i++)
		{
			m_AchievementCell[i].Init(i+1);
		}
	}

	public void Open()
	{
		GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResultReceived;

		// A connection is attempted only when not already connected and the network is reachable,
		// and the TryFirstGPLogin flag is stored before Connect is called.
		if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				UnityEngine.PlayerPrefs.SetInt("TryFirstGPLogin", 1);
				SA_Singleton<GooglePlayConnection>.Instance.Connect();
			}
		}
		else
		{
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_FISH_COUNT", Singleton<GameManager>.instance.userSaveData.record_fishCount);			//잡은 물고기 수
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_MONSTER_COUNT", Singleton<GameManager>.instance.userSaveData.record_monsterCount);		//잡은 몬스터 수
			// The distance score is record_distance plus the current distance, matching the
			// progress shown in the distance cells.
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_DISTANCE", Singleton<GameManager>.instance.userSaveData.record_distance + Singleton<GameManager>.instance.userSaveData.distance);			//이동거리
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_REBIRTH_COUNT", Singleton<GameManager>.instance.userSaveData.record_rebirthCount);	//부활 횟수
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById("LEADERBOARD_ID_GOLDFISH_COUNT", Singleton<GameManager>.instance.userSaveData.record_goldfishCount);
		}
	}

	void OnConnectionResultReceived(GooglePlayConnectionResult result) {
		Debug.Log("ConnectionResult :  " + result.code.ToString());
		// On success a first-time login event is sent and BeCameGPLogin is stored. On failure the
		// code is only logged.
		if(result.IsSuccess) {
			Debug.Log("Connected!");

			Singleton<IGAWorksManager>.instance.FirstTimeExperience("Login_GooglePlay");
			PlayerPrefs.SetInt("BeCameGPLogin", 1);
		} else {
			Debug.Log("Connection failed with code : " + result.code.ToString());
		}
	}

	public void OnClickGoogleRank()
	{
		SoundManager.PlayButtonClickSound();

		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
	}

	public void OnClickGoogleAchievements()
	{
		SoundManager.PlayButtonClickSound();

		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
	}
	
	
	/// <summary>
	/// The Apple handlers only play the click sound.
	/// </summary>
	public void OnClickAppleRank()
	{
		SoundManager.PlayButtonClickSound();

	}

	public void OnClickAppleAchievements()
	{
		SoundManager.PlayButtonClickSound();
	}

	public void Close()
	{
		// Removes the handler that Open adds. Each Open adds it again, so Open and Close are
		// expected to come in pairs.
		GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResultReceived;

		SoundManager.PlayButtonClickSound();
		
		NGUITools.SetActive(this.gameObject, false);
	}
}
