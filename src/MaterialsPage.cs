using UnityEngine;

/// <summary>
/// Materials page: one row per material with its count, sale and exchange buttons.
/// </summary>
public class MaterialsPage : MonoBehaviour
{
	public bool m_bStart;

	public void MatNumberAllUpdate()
	{
	}

	public void MatNumberUpdate(int matIdx)
	{
	}

	public void AddMatEffect(int matIdx)
	{
	}

	public void SellMatEffect(int matIdx)
	{
	}

	public void ChangeMatEffect(int matIdx)
	{
	}

	public void ChangeAddMatEffect(int matIdx)
	{
	}
}
