using UnityEngine;

/// <summary>
/// The voyage: sails the ship from port to port at the ship's speed and reports the way sailed.
/// </summary>
public class MapUI : MonoBehaviour
{
	public MapBgDay m_bgDay;
	public bool m_weatherRain;
	public bool m_portArrival;

	/// <summary>Whole way sailed.</summary>
	public long distance { get; private set; }

	/// <summary>Fraction of distance not yet counted in it.</summary>
	public float distanceAdd { get; private set; }

	/// <summary>Share of the current leg sailed, 0 to 1.</summary>
	public float distanceProgress { get; private set; }

	public int targetPortIdx { get; private set; }

	public void RunMap(int shipLevel, int targetPort, long distance)
	{
	}

	public void GoBoat(int offlineSeconds)
	{
	}

	public void NextPort(int targetPort)
	{
	}

	public void ShipChange(int shipLevel)
	{
	}

	public void AddSpeedSetup()
	{
	}
}
