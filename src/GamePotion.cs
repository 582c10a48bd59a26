/*
 * Counts down timed potion buffs 1 to 4 and shows an icon for each one still running. A tap on an
 * icon opens a tooltip with that potion's description and remaining time. About once a second,
 * FixedUpdate subtracts the elapsed whole seconds from each active potion's stored time. It then
 * lays out the still-running icons as a row centred on zero and refreshes any open tooltip. After
 * 3 s, it fades the tooltip background out.
 */
using UnityEngine;

public class GamePotion : MonoBehaviour {

	[SerializeField]
	GameObject[]m_potion;

	[SerializeField]
	UILabel		m_tooltipLabel;
	[SerializeField]
	TweenAlpha	m_bgAlpha;
	bool		m_tooltipOn;
	float		m_tooltipTime;

	int		m_potionCount = -1;
	float	m_deltaTime;
	int		m_tooltipNum = 1;

	void FixedUpdate() {
		m_deltaTime += Time.deltaTime;

		// Elapsed time is truncated when it is subtracted and then reset to 0. Example: a tick of
		// 1.02 s takes 1 s off each timer, and the 0.02 s is dropped.
		if (m_deltaTime > 1.0f) {
			
			int	count = 0;
			for (int i=1; i<5; i++) {
				if (Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(i) > 0) {
					Singleton<GameManager>.instance.userSaveData.SetPotionTimeData(i, Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(i) - (int)m_deltaTime );
					// Only potions still running after this tick are laid out below.
					if (Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(i) > 0)
						count++;
				}
			}

			if (m_potionCount != count) {
				// Icons sit 50 units apart, centred on zero. Example: 3 running potions are placed
				// at -50, 0 and 50.
				float xpos = (count-1) * 25 * (-1);

				for (int i=1; i<5; i++) {
					if (Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(i) > 0) {
						if (m_potion[i-1].activeSelf == false) {
							NGUITools.SetActive(m_potion[i-1], true);
						}
						m_potion[i-1].transform.localPosition = new Vector3(xpos, 0);
						xpos += 50f;

					} else {
						if (m_potion[i-1].activeSelf) {
							NGUITools.SetActive(m_potion[i-1], false);
						}
					}
				}

			}

			// Refreshes the open tooltip each tick so its countdown stays current.
			if (m_tooltipOn) {
				tooltipText();
			}
			m_deltaTime = 0f;
		}

		if (m_tooltipOn) {
			m_tooltipTime += Time.deltaTime;

			// The tooltip stays for 3 s after a tap, then the background fades from 0.9 to 0 over
			// 1 s.
			if (m_tooltipTime > 3f) {

				m_bgAlpha.from = 0.9f;
				m_bgAlpha.to = 0f;
				m_bgAlpha.duration = 1f;
				m_bgAlpha.delay = 0f;
				m_bgAlpha.enabled = true;
				m_bgAlpha.ResetToBeginning();

				m_tooltipOn = false;
				m_tooltipTime= 0f;
			}
		}
	}

	public void	tooltipText() {

		switch(m_tooltipNum) {
		case 1:
			int		sec = Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(1);
			string	desc1 = string.Format( LocalTable.text("UI_SHOP_POTION_ITEM1_DESC"), 30, 2 );
			// Shows the description, then the remaining time as mm:ss. Example: 125 s gives
			// "02:05".
			m_tooltipLabel.text = string.Format( "{2}\r\n{0:00}:{1:00}", sec/60, sec%60, desc1);
			break;
		case 2:
			int		sec2 = Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(2);
			string	desc2 = string.Format( LocalTable.text("UI_SHOP_POTION_ITEM2_DESC"), 30, 2 );
			m_tooltipLabel.text = string.Format( "{2}\r\n{0:00}:{1:00}", sec2/60, sec2%60, desc2);
			break;
		case 3:
			int		sec3 = Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(3);
			string	desc3 = string.Format( LocalTable.text("UI_SHOP_POTION_ITEM3_DESC"), 30, 2 );
			m_tooltipLabel.text = string.Format( "{2}\r\n{0:00}:{1:00}", sec3/60, sec3%60, desc3);
			break;
		case 4:
			int		sec4 = Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(4);
			string	desc4 = string.Format( LocalTable.text("UI_SHOP_POTION_ITEM4_DESC"), 180, 3);
			m_tooltipLabel.text = string.Format( "{2}\r\n{0:00}:{1:00}", sec4/60, sec4%60, desc4);
			break;
		}
	}

	/// <summary>
	/// Fades the background in over 0.1 s and opens the tooltip for potion 1. The tap restarts the
	/// 3 s display timer. The other three buttons differ only in the potion number.
	/// </summary>
	public void	Potion1Btn() {
		SoundManager.PlayButtonClickSound();

		m_bgAlpha.from = 0f;
		m_bgAlpha.to = 0.9f;
		m_bgAlpha.duration = 0.1f;
		m_bgAlpha.delay = 0f;
		m_bgAlpha.enabled = true;
		m_bgAlpha.ResetToBeginning();

		m_tooltipOn = true;
		m_tooltipTime= 0f;
		m_tooltipNum = 1;
		tooltipText();
	}

	public void Potion2Btn() {
		SoundManager.PlayButtonClickSound();

		m_bgAlpha.from = 0f;
		m_bgAlpha.to = 0.9f;
		m_bgAlpha.duration = 0.1f;
		m_bgAlpha.delay = 0f;
		m_bgAlpha.enabled = true;
		m_bgAlpha.ResetToBeginning();

		m_tooltipOn = true;
		m_tooltipTime= 0f;
		m_tooltipNum = 2;
		tooltipText();
	}

	public void Potion3Btn() {
		SoundManager.PlayButtonClickSound();

		m_bgAlpha.from = 0f;
		m_bgAlpha.to = 0.9f;
		m_bgAlpha.duration = 0.1f;
		m_bgAlpha.delay = 0f;
		m_bgAlpha.enabled = true;
		m_bgAlpha.ResetToBeginning();

		m_tooltipOn = true;
		m_tooltipTime= 0f;
		m_tooltipNum = 3;
		tooltipText();
	}

	public void Potion4Btn() {
		SoundManager.PlayButtonClickSound();

		m_bgAlpha.from = 0f;
		m_bgAlpha.to = 0.9f;
		m_bgAlpha.duration = 0.1f;
		m_bgAlpha.delay = 0f;
		m_bgAlpha.enabled = true;
		m_bgAlpha.ResetToBeginning();

		m_tooltipOn = true;
		m_tooltipTime= 0f;
		m_tooltipNum = 4;
		tooltipText();
	}
}
