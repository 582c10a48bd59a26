using UnityEngine;

/// <summary>
/// Tutorial: shows the message of the current step (userSaveData.tutoSetp, text TUTORIAL_STEP_n).
/// GameManager moves steps 1 to 10 on as the player taps what the message names; the first step
/// (a welcome) and the last (the end) wait for this screen's own button, which only shows there.
/// Step 11 means the tutorial is done.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	[SerializeField] private UILabel m_msgLabel;
	[SerializeField] private GameObject m_nextBtn;
	[SerializeField] private UILabel m_nextBtnLabel;

	void Start()
	{
		m_nextBtnLabel.text = LocalTable.text("BT_TUTORIAL_NEXT");
	}

	public void MsgSet()
	{
		int step = Singleton<GameManager>.instance.userSaveData.tutoSetp;

		string msg = LocalTable.text(string.Format("TUTORIAL_STEP_{0}", step));
		m_msgLabel.text = msg.Replace("\\n", "\n");

		NGUITools.SetActive(m_nextBtn, step == 0 || step == 10);
	}

	public void NextBtn()
	{
		UserSaveData userSaveData = Singleton<GameManager>.instance.userSaveData;

		if (userSaveData.tutoSetp == 0)
		{
			SoundManager.PlayButtonClickSound();
			userSaveData.tutoSetp = 1;
			MsgSet();
		}
		else if (userSaveData.tutoSetp == 10)
		{
			SoundManager.PlayButtonClickSound();
			userSaveData.tutoSetp = 11;
			userSaveData.SaveData();
			NGUITools.SetActive(gameObject, false);
		}
	}
}
