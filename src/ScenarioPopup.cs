/*
 * Shows one port's scenario in a popup. Create adds a fresh text label from a prefab, whose
 * TypewriterEffect reveals the text; Skip finishes that reveal; CloseBtn destroys the label and
 * hides the popup. Each Create must therefore be paired with one CloseBtn.
 */
using UnityEngine;

public class ScenarioPopup : MonoBehaviour
{
	[SerializeField] GameObject m_bookObj;
	[SerializeField] UIScrollView m_scrollView;
	[SerializeField] UILabel m_scenarioTitleLabel;
	[SerializeField] GameObject m_skipBtn;
	[SerializeField] GameObject m_scenarioPrefab;
	UILabel m_scenarioTextLabel;
	TypewriterEffect m_typewriter;
	
	public void Create(int portIdx)
	{
		GameObject go = NGUITools.AddChild (m_scrollView.gameObject, m_scenarioPrefab);
		go.transform.localPosition = new Vector3(-20f, -6f);
		m_scenarioTextLabel = go.GetComponent<UILabel>();
		m_typewriter = go.GetComponent<TypewriterEffect>();
		
		string title = LocalTable.text(PortTable.scenarioTitle(portIdx));
		if (title != null)
		{
			// Table text holds literal backslash-n pairs, and these are turned into real line
			// breaks.
			title = title.Replace("\\n", "\n");
		}

		string text = LocalTable.text(PortTable.scenarioText(portIdx));
		if (text != null)
		{
			text = text.Replace("\\n", "\n");
		}
		
		m_scenarioTitleLabel.text = title;
		m_scenarioTextLabel.text = text;
		m_scrollView.ResetPosition();


		if (m_skipBtn.activeSelf == false)
		{
			NGUITools.SetActive(m_skipBtn, true);
		}
	}
	
	public void CloseBtn()
	{
		SoundManager.PlayButtonClickSound();
		
		// An interstitial ad is shown only when purchasedMoney is under 1000 and userPlayTime is
		// over 3600000.
		if (Singleton<GameManager>.instance.userSaveData.purchasedMoney < 1000 && Singleton<GameManager>.instance.userSaveData.userPlayTime > 3600000)
		{
			Singleton<CommonAdManager>.instance.ShowInterstitialAdmob();
		}
		
		// Removes the label added by Create, so the next Create starts from an empty scroll view.
		Destroy(m_scenarioTextLabel.gameObject);
		m_bookObj.transform.localPosition = new Vector3(979f, -27f);
		NGUITools.SetActive(gameObject, false);
	}
	
	public void Skip()
	{
		SoundManager.PlayButtonClickSound();
		
		if (m_typewriter.isActive == true)
		{
			m_typewriter.Finish();
		}

		if (m_skipBtn.activeSelf == true)
		{
			NGUITools.SetActive(m_skipBtn, false);
		}
	}
}
