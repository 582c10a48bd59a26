using UnityEngine;

/// <summary>
/// Fight against a sea monster.
/// </summary>
public class BattleUI : MonoBehaviour
{
	public void InitBattle(int monsterIdx)
	{
	}

	public void EscapeBtn()
	{
	}
}
