using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hero on a big seat; fishes like the captain. A trial hero has m_Experience set and shows its
/// experience button, which opens the hero shop and sends the hero away, as Pet does.
/// </summary>
public class BigHero : Sailor
{
	public GameObject m_ExperienceBtn;
	public bool m_Experience;

	public void Create(bool experience)
	{
		Create(1, false);

		m_Experience = experience;
		if (m_Experience)
		{
			NGUITools.SetActive(m_ExperienceBtn, true);

			if (!DOTween.IsTweening(m_ExperienceBtn.transform))
				m_ExperienceBtn.transform.DOLocalJump(m_ExperienceBtn.transform.localPosition, 10, 1, 0.5f).SetLoops(-1);
		}
	}

	public void onExperienceBtn()
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_gameManager.HeroShopBtn();
		Destroy(gameObject);
	}
}
