// The "Loading" scene: the intro screen with IntroManager, its title, loading label and slider, and
// the intro text whose TypewriterEffect calls IntroManager.TextFinished when it has been typed.
using System.Collections.Generic;
using UnityEngine;
using static SceneTools;

public static class LoadingScene
{
	/// <summary>The line the intro types before loading goes on (at 20 characters a second).</summary>
	public const string IntroText = "A fisherman sets sail.";

	public static void Build()
	{
		GameObject root = Child(null, "Loading");
		IntroManager intro = root.AddComponent<IntroManager>();

		GameObject loadingObj = Child(root, "m_loadingObj");
		Label(loadingObj, "LoadingText", "LOADING");
		Hide(loadingObj);
		Set(intro, "m_loadingObj", loadingObj);

		UILabel text = Label(root, "IntroText", IntroText);
		TypewriterEffect typewriter = text.gameObject.AddComponent<TypewriterEffect>();
		EventDelegate.Add(typewriter.onFinished, new EventDelegate(intro, "TextFinished"));

		// m_titleSpr, m_titleLabel, m_fenronixLabel, m_slider, m_loadingLabel.
		Fill(new[] { root }, new Dictionary<string, int>(), new List<GameObject>());
	}
}
