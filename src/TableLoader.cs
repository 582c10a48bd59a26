/*
 * Loads the data tables in a fixed order during Awake, sorting each table's name into a success or
 * fail list by the bool its Load returns. It then hands the total and both lists to
 * GameManager.onLoadEnd.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Game scene: loads every data table in Awake and reports the result to GameManager.onLoadEnd,
/// which lets GameManager start.
/// </summary>
public class TableLoader : MonoBehaviour
{
	private ArrayList m_successList = new ArrayList();
	private ArrayList m_failList = new ArrayList();

	void Awake()
	{
		// Each Load runs before its name is recorded, so a Load that throws stops Awake and
		// onLoadEnd is never called.
		LoadTable("LocalTable", LocalTable.Load());
		LoadTable("FishTable", FishTable.Load());
		LoadTable("MaterialsTable", MaterialsTable.Load());
		LoadTable("ItemUpgradeTable", ItemUpgradeTable.Load());
		LoadTable("CaptainUpgradeTable", CaptainUpgradeTable.Load());
		LoadTable("SailorUpgradeTable", SailorUpgradeTable.Load());
		LoadTable("SailorTable", SailorTable.Load());
		LoadTable("ShipTable", ShipTable.Load());
		LoadTable("PortTable", PortTable.Load());
		LoadTable("MonsterTable", MonsterTable.Load());
		LoadTable("AchievementsTable", AchievementsTable.Load());
		LoadTable("HeroListTable", HeroListTable.Load());
		LoadTable("PetListTable", PetListTable.Load());
		LoadTable("PetUpgradeTable", PetUpgradeTable.Load());
		LoadTable("StockTable", StockTable.Load());
		LoadTable("StockGoldTable", StockGoldTable.Load());
		LoadTable("GoldIncreaseTable", GoldIncreaseTable.Load());
		LoadTable("DailyRewardTable", DailyRewardTable.Load());
		LoadTable("JailTable", JailTable.Load());

		// Each name lands in exactly one list, so the total here is always the 19 tables named
		// above.
		Singleton<GameManager>.instance.onLoadEnd(m_successList.Count + m_failList.Count, m_successList, m_failList);
	}

	private void LoadTable(string name, bool loaded)
	{
		if (loaded)
			m_successList.Add(name);
		else
			m_failList.Add(name);
	}
}
