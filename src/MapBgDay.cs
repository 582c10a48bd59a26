using UnityEngine;

/// <summary>
/// Day background of the map; its theme comes from the port table (2 = snow).
/// </summary>
public class MapBgDay : MonoBehaviour
{
	public int m_Thema;
}
