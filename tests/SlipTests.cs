// Two of the four plain slips, each through the Game scene: a random pet goes to a free seat, and
// the dolphin achievement follows the dolphin count. The other two are asserted where their jobs
// are tested: the ship bought with gold in PagesTests, the cloud load in PopupsTests.
using System.Reflection;
using UnityEngine;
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
		Assert.True(Field<bool>(host.Game, "m_randomPet"));
	}

	[Fact]
	public void DolphinAchievementUnlocksWhenTheDolphinCountReachesItsGoal()
	{
		using TestHost host = new TestHost();
		host.Save.AddRecordDolphinCount((int)AchievementsTable.goal(16) - 1);
		host.Veteran();
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);

		for (int t = 0; t < 150 && !host.Shown("Game/UI/Dolphin/m_dolphinGainBox"); t++)
			host.Wait(1);

		Assert.Equal(AchievementsTable.goal(16), host.Save.record_dolphinCount);
		Assert.Contains(AchievementsTable.googleID(16), GooglePlayManager.Instance.unlockedAchievements);
	}
}
