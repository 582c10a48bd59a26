using UnityEngine;

/// <summary>
/// Parts of a pet's harvest balloon button.
/// </summary>
public class CatchBalloon : MonoBehaviour
{
	public GameObject m_Balloon;
	public UISprite m_Fish;
	public UISprite m_Fish2;
	public UIButton m_FishBtn;
	public UILabel m_Label;
}
