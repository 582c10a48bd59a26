// Stand-in for the game's IGAWorksManager (IGAWorks analytics wrapper): every call only logs.
// Survives scene loads.
using UnityEngine;

public class IGAWorksManager : Singleton<IGAWorksManager>
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void FirstTimeExperience(string name)
	{
		Debug.Log("IGAWorks: FirstTimeExperience " + name);
	}

	public void Retention(string activity)
	{
		Debug.Log("IGAWorks: Retention " + activity);
	}

	public void Buy(string productId)
	{
		Debug.Log("IGAWorks: Buy " + productId);
	}

	public void ShowPopup(string spaceKey)
	{
		Debug.Log("IGAWorks: ShowPopup " + spaceKey);
	}

	public void EndSession()
	{
		Debug.Log("IGAWorks: EndSession");
	}
}
