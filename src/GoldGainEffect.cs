using UnityEngine;

/// <summary>
/// Shows a gold gain for a moment, then removes the effect (the prefab copy it sits in).
/// </summary>
public class GoldGainEffect : MonoBehaviour
{
	[SerializeField] private UILabel m_goldLabel;
	[SerializeField] private float m_showTime = 1.5f;

	private float m_time;

	public void SetGold(long gold)
	{
		m_goldLabel.text = string.Format("+{0}", gold);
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
