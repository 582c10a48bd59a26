using System.Collections;
using UnityEngine;

/// <summary>
/// Short notice at the top of the Game scene ("not enough gold", ...): shows the text UI_TIP_n
/// for two seconds, a new tip replacing the one shown.
/// </summary>
public class GameTip : Singleton<GameTip>
{
	[SerializeField] private GameObject m_tipRoot;
	[SerializeField] private UILabel m_tipLabel;

	public void TipSetup(int tipIdx)
	{
		m_tipLabel.text = LocalTable.text("UI_TIP_" + tipIdx);
		NGUITools.SetActive(m_tipRoot, true);

		StopCoroutine("HideTip");
		StartCoroutine("HideTip");
	}

	private IEnumerator HideTip()
	{
		yield return new WaitForSeconds(2.0f);

		NGUITools.SetActive(m_tipRoot, false);
	}
}
