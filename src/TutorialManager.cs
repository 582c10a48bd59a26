using UnityEngine;

/// <summary>
/// Tutorial: the message of the current step.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public void MsgSet()
	{
	}
}
