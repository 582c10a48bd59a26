using UnityEngine;

/// <summary>
/// Captain or sailor on a seat of the ship. Every 60 / fishingSpeed seconds, faster by the percent
/// of captain ability 2, it catches bait-value fish (twice with potion 1) of a random species up to
/// the fishnet value while the fish market has room. A hired sailor also gathers material 1 (twice
/// with potion 2) while the material store has room; a catch is cut to the room left. Each catch
/// counts toward the dolphin fever and brings the golden fish set by SetGoldFish. Its sailor index comes from its seat through
/// GameManager.GetSailorSpot, looked up on every catch because AddSailor moves the crew between
/// seats. A ui sailor is only a preview in the crew list and does not fish.
/// </summary>
public class Sailor : MonoBehaviour
{
	// Dolphin mode catches this many times faster.
	private const float DOLPHIN_SPEED = 5f;

	protected GameManager m_gameManager;

	private int m_level;
	private bool m_ui;
	private bool m_bStart;

	private ShipInfo m_ship;
	private int m_fishnetValue;
	private int m_baitValue;
	private float m_catchTime;
	private float m_deltaTime;
	private bool m_dolphinMode;
	private int m_goldFishWeight;

	public void Create(int level, bool ui)
	{
		m_level = level;
		m_ui = ui;

		if (m_ui)
			return;

		m_gameManager = Singleton<GameManager>.instance;
		InitLevels();
		m_bStart = true;
	}

	/// <summary>
	/// The level sets the materials gathered; the index itself is found from the seat on each catch.
	/// </summary>
	public void SetSailorLevel(int sailorIdx, int level)
	{
		m_level = level;
	}

	/// <summary>
	/// Rereads fishnet, bait, ship and captain levels after an upgrade or a ship change.
	/// </summary>
	public void InitLevels()
	{
		if (m_ui)
			return;

		UserSaveData saveData = m_gameManager.userSaveData;

		m_fishnetValue = ItemUpgradeTable.upgradeValueX(3, saveData.fishnetLevel);
		m_baitValue = ItemUpgradeTable.upgradeValueX(4, saveData.baitLevel);

		// Ability 2 is a percent of extra speed, e.g. 12 catches a minute at 50 % gives one catch
		// every 5 / 1.5 = 3.3 seconds.
		int captainValue = CaptainUpgradeTable.valueX(2, saveData.GetCaptainLevel(2));
		m_catchTime = 60f / ShipTable.fishingSpeed(saveData.useShipLevel) / (1f + captainValue / 100f);

		m_ship = FindShip();
	}

	/// <summary>
	/// The next catch also brings a golden fish of this weight.
	/// </summary>
	public void SetGoldFish(int fishWeight)
	{
		m_goldFishWeight = fishWeight;
	}

	public void DolphinMode(bool on)
	{
		m_dolphinMode = on;
	}

	private void FixedUpdate()
	{
		if (!m_bStart)
			return;

		m_deltaTime += Time.deltaTime;

		float catchTime = m_catchTime;
		if (m_dolphinMode)
			catchTime /= DOLPHIN_SPEED;

		if (m_deltaTime < catchTime)
			return;

		m_deltaTime = 0;

		// Off its seat (being destroyed) it does not fish; on another ship (a ship change moved the
		// crew) it rereads the ship's fishing speed first.
		ShipInfo ship = FindShip();
		if (ship == null)
			return;

		if (ship != m_ship)
			InitLevels();

		Catch(FindSailorIdx(ship));
	}

	private void Catch(int sailorIdx)
	{
		UserSaveData saveData = m_gameManager.userSaveData;

		int fishSpace = m_gameManager.GetFisheryRemainingSpace();
		if (fishSpace > 0)
		{
			int fishIdx = Random.Range(1, m_fishnetValue + 1);
			int fishNumber = m_baitValue;

			if (saveData.GetPotionTimeData(1) > 0)
				fishNumber *= 2;

			if (fishNumber > fishSpace)
				fishNumber = fishSpace;

			m_gameManager.AddGoods(1, fishIdx, fishNumber, FishTable.spriteFilename(FishTable.key(fishIdx)));
			m_gameManager.AddCatchFishEffect();

			QuestManager questManager = Singleton<QuestManager>.instance;
			questManager.addDolphinCount();

			if (m_goldFishWeight > 0)
			{
				questManager.AddGoldFish(m_goldFishWeight);
				m_goldFishWeight = 0;
			}
		}

		// Index 0 is the captain, who only fishes.
		if (sailorIdx > 0)
		{
			int matSpace = m_gameManager.GetStorageRemainingSpace();
			if (matSpace > 0)
			{
				int matNumber = SailorUpgradeTable.materialsGain(sailorIdx, m_level);

				if (saveData.GetPotionTimeData(2) > 0)
					matNumber *= 2;

				if (matNumber > matSpace)
					matNumber = matSpace;

				m_gameManager.AddGoods(2, 1, matNumber, MaterialsTable.spriteName(1));
			}
		}
	}

	private ShipInfo FindShip()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			ShipInfo ship = t.GetComponent<ShipInfo>();
			if (ship != null)
				return ship;
		}
		return null;
	}

	/// <summary>
	/// The sailor whose spot is this seat: 0 the captain, 1..7 hired sailors, -1 off the basic seats
	/// (a hero).
	/// </summary>
	private int FindSailorIdx(ShipInfo ship)
	{
		int seatIdx = System.Array.IndexOf(ship.BasicSeat, transform.parent.gameObject);
		if (seatIdx < 0)
			return -1;

		for (int idx = 0; idx < ship.BasicSeat.Length; ++idx)
		{
			if (m_gameManager.GetSailorSpot(idx) == seatIdx)
				return idx;
		}
		return -1;
	}
}
