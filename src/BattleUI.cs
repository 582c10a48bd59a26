using UnityEngine;

/// <summary>
/// Fight against a sea monster, fought by the crew on their own: every second the monster loses
/// GetGoldIncrease() hp. A won fight counts the monster, puts it in the first free jail cell with
/// its production timer, and closes; EscapeBtn flees.
/// </summary>
public class BattleUI : MonoBehaviour
{
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_hpLabel;
	[SerializeField] private UISlider m_hpBar;
	[SerializeField] private UILabel m_escapeLabel;

	private GameManager m_gameManager;
	private int m_monsterIdx;
	private int m_hp;
	private int m_maxHp;
	private float m_deltaTime;
	private bool m_bBattle = false;

	void Start()
	{
		m_escapeLabel.text = LocalTable.text("BT_ESCAPE");
	}

	public void InitBattle(int monsterIdx)
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_monsterIdx = monsterIdx;
		m_maxHp = MonsterTable.hp(monsterIdx);
		m_hp = m_maxHp;
		m_deltaTime = 0;

		m_nameLabel.text = LocalTable.text(MonsterTable.name(monsterIdx));
		UpdateHp();
		m_bBattle = true;
	}

	void Update()
	{
		if (!m_bBattle)
			return;

		m_deltaTime += Time.deltaTime;
		if (m_deltaTime < 1f)
			return;
		m_deltaTime -= 1f;

		m_hp -= m_gameManager.userSaveData.GetGoldIncrease();
		if (m_hp < 0)
			m_hp = 0;
		UpdateHp();

		if (m_hp == 0)
			Win();
	}

	void UpdateHp()
	{
		m_hpLabel.text = string.Format("{0} / {1}", m_hp, m_maxHp);
		m_hpBar.value = (float)m_hp / m_maxHp;
	}

	void Win()
	{
		m_bBattle = false;
		UserSaveData saveData = m_gameManager.userSaveData;

		saveData.AddRecordMonsterCount(1);
		// Monster achievements are 4 to 6; one level a win, as AddGoods does for fish.
		if (saveData.feat_monsterCountLevel < 3
			&& saveData.record_monsterCount >= AchievementsTable.goal(saveData.feat_monsterCountLevel + 4))
		{
			++saveData.feat_monsterCountLevel;
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(AchievementsTable.googleID(saveData.feat_monsterCountLevel + 3));
		}

		// A full jail keeps no monster.
		int prisonIdx = saveData.AddPrisonData(m_monsterIdx);
		if (prisonIdx > 0)
			saveData.SetPrisonMonsterData(prisonIdx, MonsterTable.productionTime(m_monsterIdx));

		saveData.SaveData();
		NGUITools.SetActive(gameObject, false);
	}

	public void EscapeBtn()
	{
		SoundManager.PlayButtonClickSound();
		m_bBattle = false;
		NGUITools.SetActive(gameObject, false);
	}
}
