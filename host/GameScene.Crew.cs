// The crew's part of the Game scene: the experience button of each hero prefab, shown by a trial
// hero. Tap path: Game/UI/Sea/UserShip/<ship>/BigSeatN/HeroM/onExperienceBtn   BigHero.onExperienceBtn
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	void BuildCrew()
	{
		for (int i = 1; i <= 5; i++)
		{
			BigHero hero = heroPrefabs[i].GetComponent<BigHero>();
			hero.m_ExperienceBtn = Button(heroPrefabs[i], "onExperienceBtn", hero, "onExperienceBtn");
			Hide(hero.m_ExperienceBtn);
		}
	}
}
