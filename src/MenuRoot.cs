using UnityEngine;

/// <summary>
/// Bottom menu bar: the labels on the tabs that GameManager keeps up to date.
/// </summary>
public class MenuRoot : MonoBehaviour
{
	public UILabel m_CaptainLabel;
	public UILabel m_FishLabel;
	public UILabel m_MatLabel;
	public UILabel m_SailorLabel;
	public UILabel m_ShipLabel;

	/// <summary>
	/// Set once started; GameManager then fills the labels and clears it.
	/// </summary>
	public bool m_bStart;

	void Start()
	{
		m_bStart = true;
	}
}
