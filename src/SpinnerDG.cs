using UnityEngine;

/// <summary>
/// Roulette wheel of the pub mini game: a spin turns for m_spinTime seconds (the wheel's
/// animation runs meanwhile, see MiniGame.m_SpinAnimator) and lands on a random segment 1..8,
/// which it reports to MiniGame.SpinResult. A cancelled spin reports nothing.
/// </summary>
public class SpinnerDG : MonoBehaviour
{
	[SerializeField] private MiniGame m_miniGame;
	[SerializeField] private float m_spinTime = 3f;

	private int m_segment;
	private float m_time;
	private bool m_spinning = false;

	public void Spin()
	{
		m_segment = Random.Range(1, 9);
		m_time = 0;
		m_spinning = true;
	}

	public void CancelSpin()
	{
		m_spinning = false;
	}

	void Update()
	{
		if (!m_spinning)
			return;

		m_time += Time.deltaTime;
		if (m_time < m_spinTime)
			return;

		m_spinning = false;
		m_miniGame.SpinResult(m_segment);
	}
}
