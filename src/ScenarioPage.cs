/*
 * Shows the logbook: scenario texts of reached ports, grouped ten to an area page, with left and
 * right buttons to step between areas. Open picks a starting area from the furthest recorded port
 * only the first time. textReplace rebuilds the text, area title and button visibility for
 * m_areaIdx after each change.
 */
using UnityEngine;
using System.Text;

public class ScenarioPage : MonoBehaviour
{
	[SerializeField] WorldMap m_worldMap;
	[SerializeField] UILabel m_titleLabel;
	[SerializeField] UIScrollView m_scrollView;
	[SerializeField] UILabel m_textLabel;
	[SerializeField] UILabel m_areaLabel;
	[SerializeField] GameObject m_leftBtn;
	[SerializeField] GameObject m_rightBtn;
	
	private int m_areaIdx = 0;
	
	void Start()
	{
		m_titleLabel.text = LocalTable.text("UI_LOGBOOK_TITLE");	
	}
	
	public void Open()
	{
		// m_areaIdx is 0 only until the first Open, so later opens return to the last viewed area.
		// Example: record_port 15 is not below 11 but is below 21, so AREA02 is chosen.
		if (m_areaIdx == 0)
		{
			if (Singleton<GameManager>.instance.userSaveData.record_port < 11)
			{
				m_areaIdx = (int)ScenarioPageIndex.AREA01;
			}
			else if (Singleton<GameManager>.instance.userSaveData.record_port < 21)
			{
				m_areaIdx = (int)ScenarioPageIndex.AREA02;
			}
			else if (Singleton<GameManager>.instance.userSaveData.record_port < 31)
			{
				m_areaIdx = (int)ScenarioPageIndex.AREA03;
			}
			else if (Singleton<GameManager>.instance.userSaveData.record_port < 41)
			{
				m_areaIdx = (int)ScenarioPageIndex.AREA04;
			}
			else
			{
				m_areaIdx = (int)ScenarioPageIndex.AREA05;
			}
		}
		textReplace();
	}
	
	public void textReplace()
	{
		// Area n covers ports (n - 1) * 10 + 1 through n * 10; for example, m_areaIdx 2 gives page
		// 10 and ports 11 to 20.
		int page = (m_areaIdx - 1) * 10;
		StringBuilder sb = new StringBuilder();
		
		for (int i = 1 + page; i < 11 + page; i++)
		{
			if (i == (int)PortIndex.NapPort)
			{
				continue;
			}
			
			// Ports past the furthest recorded one stay hidden, so an area may show fewer than ten
			// entries.
			if (i > Singleton<GameManager>.instance.userSaveData.record_port)
			{
				continue;
			}
			
			string title = LocalTable.text(PortTable.scenarioTitle(i));
			if (title != null)
			{
				title = title.Replace("\\n", "\n");
			}

			string text = LocalTable.text(PortTable.scenarioText(i));
			if (text != null)
			{
				text = text.Replace("\\n", "\n");
			}
			sb.Append(title.ToString());
			sb.AppendLine("\n");
			sb.Append(text.ToString());
			// The trailing blank lines are left off after the entry for the furthest port, so the
			// text ends without padding.
			if (i != Singleton<GameManager>.instance.userSaveData.record_port)
			{
				sb.AppendLine("\n\n");
			}
		}
		m_textLabel.text = sb.ToString();
		
		switch (m_areaIdx)
		{
		case (int)ScenarioPageIndex.AREA01:
			m_areaLabel.text = LocalTable.text("UI_SCENARIO_BT1");
			break;
		case (int)ScenarioPageIndex.AREA02:
			m_areaLabel.text = LocalTable.text("UI_SCENARIO_BT2");
			break;
		case (int)ScenarioPageIndex.AREA03:
			m_areaLabel.text = LocalTable.text("UI_SCENARIO_BT3");
			break;
		case (int)ScenarioPageIndex.AREA04:
			m_areaLabel.text = LocalTable.text("UI_SCENARIO_BT4");
			break;
		case (int)ScenarioPageIndex.AREA05:
			m_areaLabel.text = LocalTable.text("UI_SCENARIO_BT5");
			break;
		}
		
		if (m_areaIdx == (int)ScenarioPageIndex.AREA01)
		{
			if (m_leftBtn.activeSelf == true)
			{
				NGUITools.SetActive(m_leftBtn, false);
			}
		}
		else
		{
			if (m_leftBtn.activeSelf == false)
			{
				NGUITools.SetActive(m_leftBtn, true);
			}
		}
		
		// Right is offered only if a later area holds reached ports: at area 2, record_port 20
		// hides it (20 >= 20) and record_port 21 shows it.
		if (m_areaIdx * 10 >= Singleton<GameManager>.instance.userSaveData.record_port)
		{
			if (m_rightBtn.activeSelf == true)
			{
				NGUITools.SetActive(m_rightBtn, false);
			}
		}
		else
		{
			if (m_rightBtn.activeSelf == false)
			{
				NGUITools.SetActive(m_rightBtn, true);
			}
		}
		
		m_scrollView.ResetPosition();
	}
	
	public void LeftBtn()
	{
		SoundManager.PlayButtonClickSound();
		if (m_areaIdx > (int)ScenarioPageIndex.AREA01)
		{
			m_areaIdx--;

			textReplace();
		}
	}
	
	public void RightBtn()
	{
		SoundManager.PlayButtonClickSound();
		
		if (m_areaIdx < (int)ScenarioPageIndex.AREA05)
		{
			m_areaIdx++;

			textReplace();
		}
	}
	
	public void Close()
	{
		SoundManager.PlayButtonClickSound();
		m_worldMap.ScenarioClose();
		
		if(gameObject.activeSelf == true)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
