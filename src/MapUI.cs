using UnityEngine;

/// <summary>
/// The voyage: sails the ship from port to port at the ship's speed (km/h, ShipTable.shipSpeed),
/// faster by captain ability 1 (valueX percent) and twice as fast with potion 3. A leg ends at
/// targetPortIdx after PortTable.legLength km; on arrival the ship waits with m_portArrival set
/// until NextPort starts the next leg.
/// </summary>
public class MapUI : MonoBehaviour
{
	public MapBgDay m_bgDay;
	public bool m_weatherRain;
	public bool m_portArrival;

	/// <summary>Whole way sailed, in whole km.</summary>
	public long distance { get { return (long)m_distance; } }

	/// <summary>Fraction of a km sailed beyond distance.</summary>
	public float distanceAdd { get { return (float)(m_distance - (long)m_distance); } }

	/// <summary>Share of the current leg sailed, 0 to 1.</summary>
	public float distanceProgress
	{
		get
		{
			if (m_legLength <= 0)
				return 1f;
			return Mathf.Clamp01((float)((m_distance - m_legStart) / m_legLength));
		}
	}

	public int targetPortIdx { get { return m_targetPort; } }

	private GameManager m_gameManager;
	private double m_distance;
	private double m_legStart;
	private int m_legLength;
	private int m_targetPort;
	private int m_shipLevel;
	private float m_shipSpeed;
	private bool m_run = false;

	void FixedUpdate()
	{
		if (!m_run)
			return;

		Sail(Time.deltaTime);
	}

	/// <summary>
	/// Starts the voyage from the saved state: heading for targetPort with distance km behind.
	/// </summary>
	public void RunMap(int shipLevel, int targetPort, long distance)
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_shipLevel = shipLevel;
		SpeedSetup();

		m_distance = distance;
		m_targetPort = targetPort;
		m_legLength = PortTable.legLength(targetPort);

		// The leg starts where the ports before targetPort end; past the last port the ship sails
		// its last leg over again.
		m_legStart = 0;
		for (int i = 2; i < targetPort; ++i)
			m_legStart += PortTable.legLength(i);
		if (m_legLength > 0 && m_distance - m_legStart > m_legLength)
			m_legStart = m_distance - ((long)(m_distance - m_legStart) % m_legLength);

		m_portArrival = false;
		WeatherSetup();
		m_run = true;
	}

	/// <summary>
	/// Sails the seconds spent away at once, up to the next port.
	/// </summary>
	public void GoBoat(int offlineSeconds)
	{
		if (offlineSeconds > 0)
			Sail(offlineSeconds);
	}

	/// <summary>
	/// Leaves the port: the next leg runs from here to targetPort.
	/// </summary>
	public void NextPort(int targetPort)
	{
		m_targetPort = targetPort;
		m_legStart = m_distance;
		m_legLength = PortTable.legLength(targetPort);
		m_portArrival = false;
		WeatherSetup();
	}

	public void ShipChange(int shipLevel)
	{
		m_shipLevel = shipLevel;
		SpeedSetup();
	}

	/// <summary>
	/// Captain ability 1 (sailing speed) changed.
	/// </summary>
	public void AddSpeedSetup()
	{
		SpeedSetup();
	}

	private void SpeedSetup()
	{
		int abilityLevel = m_gameManager.userSaveData.GetCaptainLevel(1);
		m_shipSpeed = ShipTable.shipSpeed(m_shipLevel) * (100 + CaptainUpgradeTable.valueX(1, abilityLevel)) / 100f;
	}

	private void WeatherSetup()
	{
		m_weatherRain = PortTable.rain(m_targetPort) == 1;
		m_bgDay.m_Thema = PortTable.thema(m_targetPort);
	}

	private void Sail(float seconds)
	{
		if (m_portArrival)
			return;

		float speed = m_shipSpeed;
		if (m_gameManager.userSaveData.GetPotionTimeData(3) > 0)
			speed *= 2;

		long before = distance;
		m_distance += speed * seconds / 3600.0;

		if (m_distance >= m_legStart + m_legLength)
		{
			m_distance = m_legStart + m_legLength;
			m_portArrival = true;
		}

		if (distance != before)
			CheckDistanceAchievement();
	}

	/// <summary>
	/// Distance achievements 7 to 9 count the way sailed before rebirths too; one level a call,
	/// as AddGoods does for fish.
	/// </summary>
	private void CheckDistanceAchievement()
	{
		UserSaveData saveData = m_gameManager.userSaveData;
		if (saveData.feat_distanceLevel < 3
			&& saveData.record_distance + distance >= AchievementsTable.goal(saveData.feat_distanceLevel + 7))
		{
			++saveData.feat_distanceLevel;
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
				SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(AchievementsTable.googleID(saveData.feat_distanceLevel + 6));
		}
	}
}
