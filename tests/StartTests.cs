// The start: the host's two scenes take a new player from Loading to the main screen, keep the
// save between starts, and the tabs and the back key work.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerReachesTheMainScreenWithTheStarterFishAndTheSaveComesBack()
	{
		// TestHost waits for the Game scene's loading overlay to go, which GameManager does only
		// after Init, which runs only once the table loader has called onLoadEnd.
		using TestHost host = new TestHost();
		Assert.Contains("x10", host.Text("Game/UI/Pages/FishsalePage/m_scrollViewGrid/#0/m_nameLabel"));

		host.Save.gold = 1234;
		host.Save.diamond = 56;
		host.Save.blackPearl = 7;
		host.Save.SaveData();
		host.Start();
		host.Wait(3);

		Assert.Equal("1,234", host.Text("Game/UI/Top/m_goldLabel"));
		Assert.Equal("56", host.Text("Game/UI/Top/m_diamondLabel"));
		Assert.Equal("7", host.Text("Game/UI/Top/m_blackPearlLabel"));
	}

	[Fact]
	public void BottomTabShowsItsPageAndHidesTheOthers()
	{
		using TestHost host = new TestHost().Veteran();
		host.Tap("Game/UI/Menu/Btn_Fman");
		string screen = host.Screen("Game/UI/Pages");
		Assert.Contains("SailorPage", screen);
		Assert.DoesNotContain("FishsalePage", screen);

		host.Tap("Game/UI/Menu/Btn_Fishsale");
		screen = host.Screen("Game/UI/Pages");
		Assert.Contains("FishsalePage", screen);
		Assert.DoesNotContain("SailorPage", screen);
	}

	[Fact]
	public void BackKeyWithNothingOpenOpensTheQuitPopupAndASecondClosesIt()
	{
		using TestHost host = new TestHost().Veteran();
		host.Key("escape");
		Assert.True(host.Shown("Game/UI/Popups/GameEndPopup"));
		host.Key("escape");
		Assert.False(host.Shown("Game/UI/Popups/GameEndPopup"));
	}
}
