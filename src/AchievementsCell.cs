/*
 * Shows one achievement row. Init binds the cell to an index, sets its icon and localized
 * description, and marks it reached at once when the saved tier level for its group already covers
 * that index. Once Init sets m_load, FixedUpdate reads the matching save counter on each physics
 * step and writes a "current / goal" label. When the counter reaches the goal it calls OnGoal,
 * which shows the completed look and sets m_goal so polling stops for this cell.
 */
using UnityEngine;

public class AchievementsCell : MonoBehaviour
{
	GameManager m_gameManager;

	/// <summary>
	/// Index given to Init; it selects the goal, sprite, description and which save counter
	/// FixedUpdate reads.
	/// </summary>
	int m_idx;
	/// <summary>
	/// Stays false until the end of Init, so FixedUpdate never runs before m_gameManager and m_idx
	/// are assigned.
	/// </summary>
	bool m_load;
	/// <summary>
	/// Nothing in this class clears it, so a reached cell keeps its full label and is never polled
	/// again.
	/// </summary>
	bool m_goal;

	[SerializeField] GameObject m_bg;
	[SerializeField] GameObject m_icon;
	[SerializeField] UISprite m_iconSp;
	[SerializeField] UILabel m_descLabel;
	[SerializeField] UILabel m_goalLabel;


	void FixedUpdate()
	{
		if(!m_load)
			return;

		if(m_goal)
			return;

		// Indices are grouped by counter: 1-3 fish, 4-6 monsters, 7-9 distance, 10-12 rebirths and
		// 13-15 gold fish, while 16, 17 and 18 each have their own counter. Any other index
		// updates nothing.
		switch(m_idx)
		{
		case 1: case 2: case 3:
			long goalFish = AchievementsTable.goal(m_idx);
			long currentFish = m_gameManager.userSaveData.record_fishCount;
			// The counter is clamped to the goal so the label never exceeds it. For example, goal
			// 100 with a count of 150 shows "100 / 100", and OnGoal makes later steps return
			// early.
			if(currentFish >= goalFish)
			{
				currentFish = goalFish;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentFish, AchievementsTable.goal(m_idx));
			break;

		case 4: case 5: case 6:
			long goalMon = AchievementsTable.goal(m_idx);
			long currentMon = m_gameManager.userSaveData.record_monsterCount;
			if(currentMon >= goalMon)
			{
				currentMon = goalMon;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentMon, AchievementsTable.goal(m_idx));
			break;

		case 7: case 8: case 9:
			long goalDis = AchievementsTable.goal(m_idx);
			// Distance progress is the stored record_distance plus the current distance, the same
			// sum AchievementsPopup submits to the leaderboard.
			long currentDis = m_gameManager.userSaveData.record_distance + m_gameManager.userSaveData.distance;
			if(currentDis >= goalDis)
			{
				currentDis = goalDis;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentDis, AchievementsTable.goal(m_idx));
			break;

		case 10: case 11: case 12:
			long goalRebirth = AchievementsTable.goal(m_idx);
			long currentRebirth = m_gameManager.userSaveData.record_rebirthCount;
			if(currentRebirth >= goalRebirth)
			{
				currentRebirth = goalRebirth;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentRebirth, AchievementsTable.goal(m_idx));
			break;

		case 13: case 14: case 15:
			long goalGoldFish = AchievementsTable.goal(m_idx);
			long currentGoldFish = m_gameManager.userSaveData.record_goldfishCount;
			if(currentGoldFish >= goalGoldFish)
			{
				currentGoldFish = goalGoldFish;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentGoldFish, AchievementsTable.goal(m_idx));
			break;

		case 16:
			long goalDol = AchievementsTable.goal(m_idx);
			long currentDol = m_gameManager.userSaveData.record_dolphinCount;
			if(currentDol >= goalDol)
			{
				currentDol = goalDol;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentDol, AchievementsTable.goal(m_idx));
			break;

		case 17:
			long goalGam = AchievementsTable.goal(m_idx);
			long currentGam = m_gameManager.userSaveData.record_gamblingCount;
			if(currentGam >= goalGam)
			{
				currentGam = goalGam;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentGam, AchievementsTable.goal(m_idx));
			break;

		case 18:
			long goalPort = AchievementsTable.goal(m_idx);
			long currentPort = m_gameManager.userSaveData.record_port;
			if(currentPort >= goalPort)
			{
				currentPort = goalPort;
				OnGoal();
			}
			m_goalLabel.text = string.Format("{0} / {1}", currentPort, AchievementsTable.goal(m_idx));
			break;

		default:
			break;
		}
	}

	public void Init(int idx)
	{
		m_gameManager = Singleton<GameManager>.instance;

		m_idx = idx;
		m_iconSp.spriteName = AchievementsTable.spriteName(m_idx);
		m_descLabel.text = LocalTable.text(AchievementsTable.desc(m_idx));

		// Only the tiered groups 1-15 are checked against saved tier levels. Indices 16, 17 and 18
		// are marked only by FixedUpdate once their counter meets the goal.
		if(m_idx < 16)
		{
			switch(m_idx)
			{
			case 1: case 2: case 3:
				// The tier level counts how many indices of the group are done. With
				// feat_fishCountLevel 2, the test 2 + 1 = 3 > idx holds for 1 and 2 but not for 3,
				// and level 0 marks none.
				if(m_gameManager.userSaveData.feat_fishCountLevel + 1 > m_idx)
				{
					if(!m_bg.activeSelf) NGUITools.SetActive(m_bg, true);
					if(!m_icon.activeSelf) NGUITools.SetActive(m_icon, true);
					m_goalLabel.text = string.Format("{0} / {0}", AchievementsTable.goal(m_idx));
					m_goal = true;
				}
				break;

			case 4: case 5: case 6:
				if(m_gameManager.userSaveData.feat_monsterCountLevel + 4 > m_idx)
				{
					if(!m_bg.activeSelf) NGUITools.SetActive(m_bg, true);
					if(!m_icon.activeSelf) NGUITools.SetActive(m_icon, true);
					m_goalLabel.text = string.Format("{0} / {0}",AchievementsTable.goal(m_idx));
					m_goal = true;
				}
				break;

			case 7: case 8: case 9:
				if(m_gameManager.userSaveData.feat_distanceLevel + 7 > m_idx)
				{
					if(!m_bg.activeSelf) NGUITools.SetActive(m_bg, true);
					if(!m_icon.activeSelf) NGUITools.SetActive(m_icon, true);
					m_goalLabel.text = string.Format("{0} / {0}",AchievementsTable.goal(m_idx));
					m_goal = true;
				}
				break;

			case 10: case 11: case 12:
				// Same test, but with the Define.AchievementsType.REBIRTH offset in place of a
				// literal start index.
				if(m_gameManager.userSaveData.feat_rebirthLevel + Define.AchievementsType.REBIRTH > m_idx)
				{
					if(!m_bg.activeSelf) NGUITools.SetActive(m_bg, true);
					if(!m_icon.activeSelf) NGUITools.SetActive(m_icon, true);
					m_goalLabel.text = string.Format("{0} / {0}",AchievementsTable.goal(m_idx));
					m_goal = true;
				}
				break;

			case 13: case 14: case 15:
				if(m_gameManager.userSaveData.feat_goldfishLevel + 13 > m_idx)
				{
					if(!m_bg.activeSelf) NGUITools.SetActive(m_bg, true);
					if(!m_icon.activeSelf) NGUITools.SetActive(m_icon, true);
					m_goalLabel.text = string.Format("{0} / {0}",AchievementsTable.goal(m_idx));
					m_goal = true;
				}
				break;
			}
		}
		// Set last, so polling starts only once the cell is fully set up.
		m_load = true;
	}

	/// <summary>
	/// Repeats the completion steps that Init performs inline for tiers already saved.
	/// </summary>
	void OnGoal()
	{
		if(!m_bg.activeSelf) NGUITools.SetActive(m_bg, true);
		if(!m_icon.activeSelf) NGUITools.SetActive(m_icon, true);
		m_goalLabel.text = string.Format("{0} / {0}",AchievementsTable.goal(m_idx));
		m_goal = true;
	}
}
