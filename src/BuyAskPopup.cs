/*
 * Confirmation dialog for a diamond purchase. Open stores the purchase kind and target index and
 * shows the diamond cost. OkBtn forwards them to GameManager, and Close clears the cost and hides
 * the dialog.
 */
using UnityEngine;

public class BuyAskPopup : MonoBehaviour
{
	[SerializeField] UILabel m_diamondLabel;

	[SerializeField] UILabel m_okLabel;
	[SerializeField] UILabel m_cancelLabel;

	int m_type;
	int m_index;

	void Start()
	{
		m_okLabel.text = LocalTable.text( "BT_CHECK" );
		m_cancelLabel.text = LocalTable.text( "BT_CANCEL" );
	}

	public void Open(int type, int index, int diamond)
	{
		m_type = type;
		m_index = index;
		m_diamondLabel.text = string.Format("x{0}", diamond);
	}

	public void OkBtn()
	{
		// Type 1 goes to the sailor handler, 2 to the ship handler and 3 to the item upgrade
		// handler. Any other value buys nothing, but the dialog still closes.
		switch(m_type)
		{
		case 1:
			Singleton<GameManager>.instance.SailorBuyDiamondBtn2(m_index);
			break;
			
		case 2:
			Singleton<GameManager>.instance.ShipBuyDiamondBtn2(m_index);
			break;
			
		case 3:
			Singleton<GameManager>.instance.ItemUpgradeDiamondBtn2(m_index);
			break;
		}

		Close();
	}
	
	public void Close()
	{
		SoundManager.PlayButtonClickSound();

		m_diamondLabel.text = string.Empty;
		
		if(this.gameObject.activeSelf)
		{
			NGUITools.SetActive(this.gameObject, false);
		}
	}
}
