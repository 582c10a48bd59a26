/*
 * Popup for the gold-fish weight gauge. Open() with no arguments shows the stored weight without
 * animation. Open(from, to) saves the new weight and pays a random gold reward when the weight
 * reaches 1000. In that case it also subtracts 1000 from the stored weight. It then saves and
 * animates the gauge with the FillGauge coroutine. That coroutine spawns the gold-gain effect at
 * the end if a reward was paid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldFishPopup : MonoBehaviour {

	GameManager		m_gameManager;
	[SerializeField]
	UISlider		m_slider;
	[SerializeField]
	GameObject		m_goldFish;
	[SerializeField]
	Animator		m_weightAnimator;
	[SerializeField]
	UILabel			m_weightTextLabel;
	[SerializeField]
	UILabel			m_weightLabel;
	[SerializeField]
	GameObject		m_goldBox;
	[SerializeField]
	UILabel			m_goldLabel;

	[SerializeField]
	UILabel			m_helpLabel;

	[SerializeField]
	UILabel			m_targetLabel;

	[SerializeField]
	GameObject		m_okBtn;
	[SerializeField]
	UILabel			m_okBtnLabel;

	[SerializeField]
	GameObject		m_gainEffectRoot;
	[SerializeField]
	GameObject		m_gainPrefab;

	/// <summary>
	/// Current and target weights for the gauge animation. FillGauge moves m_fromWeight toward
	/// m_toWeight.
	/// </summary>
	int		m_fromWeight;
	int		m_toWeight;

	/// <summary>
	/// Gold paid by the last Open(from, to). Zero means the popup shows no reward effect.
	/// </summary>
	long	m_gainGold;

	// Use this for initialization
	void Start () {

		string	s = LocalTable.text("UI_GOLDFISH_WEIGHT");
		m_targetLabel.text = string.Format( s, 1000 );

		m_weightTextLabel.text = LocalTable.text("UI_GOLDFISH_INFO");

		m_helpLabel.text = LocalTable.text("UI_GOLDFISH_GUIDE");
		m_okBtnLabel.text = LocalTable.text("BT_CHECK");
	}

	public void Open() {

		m_gameManager = Singleton<GameManager>.instance;

		// The slider maps 0 to 1000 weight onto 0 to 1. Example: a weight of 250 gives 0.25.
		m_slider.value = m_gameManager.userSaveData.goldFishWeight / 1000f;

		if (m_goldFish.activeSelf) {
			NGUITools.SetActive( m_goldFish, false );
		}

		m_weightAnimator.speed = 0;

		string	s = LocalTable.text("UI_GOLDFISH_WEIGHT");
		m_weightLabel.text = string.Format( s, 0 );

		if (m_goldBox.activeSelf) {
			NGUITools.SetActive( m_goldBox, false );
		}

		if (m_okBtn.activeSelf) {
			NGUITools.SetActive( m_okBtn, false );
		}

		if (m_helpLabel.gameObject.activeSelf == false) {
			NGUITools.SetActive( m_helpLabel.gameObject, true );
		}
	}

	public void Open( int fromWeight, int toWeight ) {

		m_gameManager = Singleton<GameManager>.instance;

		m_fromWeight = fromWeight;
		m_toWeight = toWeight;

		// Stored before the reward check, so the subtraction below leaves the remainder. Example:
		// a target of 1150 stores 150.
		m_gameManager.userSaveData.goldFishWeight = m_toWeight;

		if (m_goldFish.activeSelf == false) {
			NGUITools.SetActive( m_goldFish, true );
		}

		m_weightAnimator.speed = 1.0f;

		string	s = LocalTable.text("UI_GOLDFISH_WEIGHT");
		m_weightLabel.text = string.Format( s, toWeight - fromWeight );

		m_gainGold = 0;

		//	추가 보상
		if (toWeight >= 1000) {
			// Random.Range with ints excludes the upper bound, so the base reward is 5000 to
			// 200000. It is then scaled by the ratio for the player's gold-increase level.
			long	gold = Random.Range( 5000, 200001 );
			int		level = Singleton<GameManager>.instance.userSaveData.GetGoldIncrease();
			float	ratio = GoldIncreaseTable.increase(level);
			gold = (long)(gold * ratio);

			m_goldLabel.text = gold.ToString();

			m_gainGold = gold;

			m_gameManager.userSaveData.goldFishWeight -= 1000;

			m_gameManager.ChangeUserGold(gold);

			if (m_goldBox.activeSelf == false) {
				NGUITools.SetActive( m_goldBox, true );
			}

			if (m_okBtn.activeSelf == false) {
				NGUITools.SetActive( m_okBtn, true);
			}

			if (m_helpLabel.gameObject.activeSelf) {
				NGUITools.SetActive( m_helpLabel.gameObject, false );
			}

		} else {
			if (m_goldBox.activeSelf == true) {
				NGUITools.SetActive( m_goldBox, false );
			}

			if (m_okBtn.activeSelf == true) {
				NGUITools.SetActive( m_okBtn, false);
			}

			if (m_helpLabel.gameObject.activeSelf == false) {
				NGUITools.SetActive( m_helpLabel.gameObject, true );
			}

		}

		// Saves the new weight and any gold change before the animation starts.
		m_gameManager.userSaveData.SaveData();

		Singleton<SoundManager>.instance.PlaySFX("GOLDFISH_GAGE");

		StartCoroutine( "FillGauge" );
	}



	IEnumerator FillGauge() {
		while (m_fromWeight != m_toWeight) {

			// Steps 20 per frame while more than 200 remain, 10 while more than 10 remain, and
			// then 1. The final single steps land exactly on the target.
			if (m_toWeight - m_fromWeight > 200) {
				m_fromWeight += 20;
			} else if (m_toWeight - m_fromWeight > 10) {
				m_fromWeight += 10;
			} else {
				m_fromWeight++;
			}

			// After the gauge passes 1000 it jumps straight to the target. Example: from 900 to
			// 1150, it steps 920, 940, 960, 970 and so on up to 1000, then jumps to 1150.
			if (m_fromWeight >= 1000 && m_fromWeight != m_toWeight) {
				m_fromWeight = m_toWeight;
			}

			m_slider.value = m_fromWeight / 1000f;

			yield return new WaitForEndOfFrame();
		}

		// The reward effect appears only after the gauge animation has finished.
		if (m_gainGold > 0) {

			GameObject	effect = NGUITools.AddChild( m_gainEffectRoot, m_gainPrefab );

			GameObject centerObj = effect.transform.GetChild(0).gameObject;
			GoldGainEffect	gainEffect = centerObj.GetComponent<GoldGainEffect>();
			gainEffect.SetGold( m_gainGold );

			Singleton<SoundManager>.instance.PlaySFX("QUEST_REWARD");
		}

	}
}
