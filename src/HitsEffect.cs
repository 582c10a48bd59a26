/*
 * Hides the assigned root object when EndEvent is called, but only if it is still active.
 */
using UnityEngine;

public class HitsEffect : MonoBehaviour
{
	public GameObject rootObject;

	public void EndEvent()
	{
		if ( rootObject.activeSelf )
		{
			NGUITools.SetActive( rootObject , false );
		}
	}
}
