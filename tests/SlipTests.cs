// The four plain slips, each through the Game scene: a random pet goes to a free seat, the dolphin
// achievement follows the dolphin count, a ship bought with gold changes the map's speed, and a
// cloud load keeps records past the int range.
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class SlipTests
{
	static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void RandomPetIsOfferedOnlyForAFreeSeat()
	{
		using TestHost host = new TestHost();
		for (int pet = 1; pet <= 3; pet++)
		{
			host.Save.SetPetData(pet, true);
			host.Save.SetPetLevel(pet, 1);
		}
		host.Veteran();

		UnityEngine.Random.InitState(1);
		host.Game.RandomPet();
		host.Wait(0.5f);

		Pet offered = host.Find("Game/UI/Sea/PetPosition").GetComponent<PetPosition>().PetSeat[3].GetComponentInChildren<Pet>();
		Assert.NotNull(offered);
		Assert.True(offered.m_Experience);
		Assert.True(Field<bool>(host.Game, "m_randromPet"));
	}

	[Fact]
	public void DolphinAchievementUnlocksWhenTheDolphinCountReachesItsGoal()
	{
		using TestHost host = new TestHost().Veteran();
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
		host.Save.AddRecordDolphinCount((int)AchievementsTable.goal(16) - 1);

		for (int i = 0; i < 1000 && host.Save.record_dolphinCount < AchievementsTable.goal(16); i++)
			Singleton<QuestManager>.instance.addDolphinCount();

		Assert.Contains(AchievementsTable.googleID(16), GooglePlayManager.Instance.unlockedAchievements);
	}

	static double Sailed(TestHost host, float seconds)
	{
		MapUI map = Object.FindObjectOfType<MapUI>();
		double start = map.distance + map.distanceAdd;
		host.Wait(seconds);
		return map.distance + map.distanceAdd - start;
	}

	[Fact]
	public void ShipBoughtWithGoldSailsTheMapAtItsOwnSpeed()
	{
		using TestHost host = new TestHost().Veteran();
		host.Tap("Game/UI/Debug/AddGoldTest");
		host.Tap("Game/UI/Debug/AddMatTest");
		host.Tap("Game/UI/Menu/Btn_Ship");

		host.Tap("Game/UI/Pages/ShipPage/m_uiScrollView/m_scrollViewGrid/2/ShipBuyGoldBtn");

		Assert.Equal(2, host.Save.useShipLevel);
		Assert.Equal(ShipTable.shipSpeed(2) * 36 / 3600.0, Sailed(host, 36), 2);
	}

	[Fact]
	public void CloudLoadKeepsRecordsPastTheIntRange()
	{
		using TestHost host = new TestHost().Veteran();
		for (int i = 0; i < 3; i++)
			host.Save.AddRecordFishCount(int.MaxValue);
		host.Save.AddRecordDistance(7000000000L);
		host.Tap("Game/UI/Top/SetupMenuBtn");
		host.Tap("Game/UI/Popups/PopupMenu/OnClickSave");
		host.Wait(1);
		host.Tap("Game/UI/Popups/MsgPopup2/CloseBtn");

		host.Tap("Game/UI/Popups/PopupMenu/OnClickLoad");
		host.Wait(8);

		Assert.True(host.Save.record_fishCount >= 3L * int.MaxValue);
		Assert.True(host.Save.record_distance >= 7000000000L);
	}
}
