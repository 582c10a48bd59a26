using UnityEngine;

/// <summary>
/// Jail: the cells holding captured monsters, up to the prison level.
/// </summary>
public class JailPage : MonoBehaviour
{
	public bool m_bOpen;

	public void Init()
	{
	}

	public void Open()
	{
	}

	public void CloseBtn()
	{
	}
}
