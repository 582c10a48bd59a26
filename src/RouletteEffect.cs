using UnityEngine;

/// <summary>
/// Shows a gain for a moment, then removes the effect (the prefab copy it sits in): 1 gold,
/// 2 diamonds, 3 black pearls, 4 materials.
/// </summary>
public class RouletteEffect : MonoBehaviour
{
	[SerializeField] private UISprite m_iconSprite;
	[SerializeField] private UILabel m_amountLabel;
	[SerializeField] private float m_showTime = 1.5f;

	private float m_time;

	public void SetGain(int gainType, int amount)
	{
		switch (gainType)
		{
		case 1:
			m_iconSprite.spriteName = "ui_icon_gold";
			break;
		case 2:
			m_iconSprite.spriteName = "ui_icon_jem";
			break;
		case 3:
			m_iconSprite.spriteName = "ui_icon_ston";
			break;
		case 4:
			m_iconSprite.spriteName = "mat_001";
			break;
		}
		m_amountLabel.text = string.Format("+{0}", amount);
		m_time = 0;
	}

	void Update()
	{
		m_time += Time.deltaTime;
		if (m_time < m_showTime)
			return;

		Destroy(transform.parent.gameObject);
	}
}
