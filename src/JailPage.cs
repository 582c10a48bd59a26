using UnityEngine;

/// <summary>
/// Jail: the cells holding captured monsters, up to the prison level, and the next cell for sale.
/// Each jailed monster yields its black pearls every production period, counted down second by
/// second (the remaining seconds are kept with SetPrisonMonsterData) whether the page is open or
/// not; the page object stays active and shows or hides its panel.
/// </summary>
public class JailPage : MonoBehaviour
{
	public bool m_bOpen;

	[SerializeField] private GameObject m_jailPanel;
	[SerializeField] private UILabel m_titleLabel;
	/// <summary>
	/// Cells 1..n (a JailTable row each): a button with a label under it.
	/// </summary>
	[SerializeField] private GameObject[] m_cellObj;
	[SerializeField] private JailPopup m_jailPopup;

	private GameManager m_gameManager;
	private float m_deltaTime;
	private bool m_bInit = false;

	void Start()
	{
		m_titleLabel.text = LocalTable.text("UI_JAIL_TITLE");
	}

	public void Init()
	{
		m_gameManager = Singleton<GameManager>.instance;

		for (int i = 0; i < m_cellObj.Length; ++i)
		{
			EventDelegate cellDelegate = new EventDelegate(this, "CellBtn");
			cellDelegate.parameters[0].value = i + 1;
			EventDelegate.Add(m_cellObj[i].GetComponent<UIButton>().onClick, cellDelegate);
		}

		m_bInit = true;
	}

	void Update()
	{
		if (!m_bInit)
			return;

		m_deltaTime += Time.deltaTime;
		if (m_deltaTime < 1f)
			return;
		m_deltaTime -= 1f;

		UserSaveData saveData = m_gameManager.userSaveData;
		for (int i = 1; i <= saveData.prisonLevel; ++i)
		{
			int monsterIdx = saveData.GetPrisonData(i);
			if (monsterIdx == 0)
				continue;

			int leftTime = saveData.GetPrisonMonsterData(i);
			if (leftTime == 999)
				leftTime = MonsterTable.productionTime(monsterIdx);

			--leftTime;
			if (leftTime <= 0)
			{
				m_gameManager.ChangeUserBlackPearl(MonsterTable.blackPearl(monsterIdx));
				leftTime = MonsterTable.productionTime(monsterIdx);
				saveData.SetPrisonMonsterData(i, leftTime);
				saveData.SaveData();
			}
			else
			{
				saveData.SetPrisonMonsterData(i, leftTime);
			}
		}

		if (m_bOpen)
			UpdateCells();
	}

	public void Open()
	{
		NGUITools.SetActive(m_jailPanel, true);
		m_bOpen = true;
		UpdateCells();
	}

	public void CloseBtn()
	{
		SoundManager.PlayButtonClickSound();
		NGUITools.SetActive(m_jailPanel, false);
		m_bOpen = false;
	}

	/// <summary>
	/// Cells up to the prison level show their monster and the time to its next black pearls;
	/// the next cell, if the table has one, shows its price; the rest are hidden.
	/// </summary>
	public void UpdateCells()
	{
		UserSaveData saveData = m_gameManager.userSaveData;

		for (int i = 1; i <= m_cellObj.Length; ++i)
		{
			GameObject cellObj = m_cellObj[i - 1];
			bool show = i <= saveData.prisonLevel || (i == saveData.prisonLevel + 1 && JailTable.key(i) != null);
			if (cellObj.activeSelf != show)
				NGUITools.SetActive(cellObj, show);
			if (!show)
				continue;

			UILabel label = cellObj.GetComponentInChildren<UILabel>();
			int monsterIdx = saveData.GetPrisonData(i);
			if (i > saveData.prisonLevel)
			{
				label.text = string.Format(LocalTable.text("UI_JAIL_LOCKED"), JailTable.buyDiamond(i));
			}
			else if (monsterIdx == 0)
			{
				label.text = LocalTable.text("UI_JAIL_EMPTY");
			}
			else
			{
				int leftTime = saveData.GetPrisonMonsterData(i);
				if (leftTime == 999)
					leftTime = MonsterTable.productionTime(monsterIdx);
				label.text = string.Format(LocalTable.text("UI_JAIL_MONSTER"), LocalTable.text(MonsterTable.name(monsterIdx)),
					MonsterTable.blackPearl(monsterIdx), leftTime / 60, leftTime % 60);
			}
		}
	}

	/// <summary>
	/// A jailed monster's cell offers its sale, the cell after the last one its purchase.
	/// </summary>
	public void CellBtn(int prisonIdx)
	{
		SoundManager.PlayButtonClickSound();

		UserSaveData saveData = m_gameManager.userSaveData;
		if (prisonIdx <= saveData.prisonLevel)
		{
			if (saveData.GetPrisonData(prisonIdx) != 0)
				m_jailPopup.OpenSellPopup(prisonIdx);
		}
		else if (prisonIdx == saveData.prisonLevel + 1)
		{
			m_jailPopup.OpenBuyPopup();
		}
	}
}
