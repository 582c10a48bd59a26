// The Game scene's prefabs: ships with their seats, captain and sailor, heroes, pets with their
// catch balloon, the gain effects and the localized docs.
using System.Reflection;
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	public GameObject[] shipPrefabs, sailorPrefabs, heroPrefabs, petPrefabs, docsPrefabs;
	public GameObject catchBalloonPrefab;

	void BuildPrefabs()
	{
		// Gain effects: the effect component sits on child 0.
		goldGainPrefab = Prefab(prefabs, "GoldGainEffect");
		Child<GoldGainEffect>(goldGainPrefab, "Effect");
		rouletteGainPrefab = Prefab(prefabs, "RouletteEffect");
		Child<RouletteEffect>(rouletteGainPrefab, "Effect");

		// Ships 1..30 (ShipTable.prefabsIdx(level) = level); slot 0 unused.
		shipPrefabs = new GameObject[31];
		for (int level = 1; level <= 30; level++)
		{
			GameObject ship = Prefab(prefabs, "Ship" + level);
			ShipInfo info = ship.AddComponent<ShipInfo>();
			info.BasicSeat = new GameObject[8];
			for (int i = 0; i < 8; i++)
				info.BasicSeat[i] = Child(ship, "BasicSeat" + i, -210 + i * 60, 0);
			info.BigSeat = new GameObject[5];
			for (int i = 0; i < 5; i++)
				info.BigSeat[i] = Child(ship, "BigSeat" + i, 0, 60);
			info.PetSeat = Child(ship, "PetSeat", 180, 40);
			shipPrefabs[level] = ship;
		}

		// Captain (type 0) and sailor (type 1).
		sailorPrefabs = new GameObject[2];
		sailorPrefabs[0] = Prefab(prefabs, "Captain");
		sailorPrefabs[0].AddComponent<Sailor>();
		sailorPrefabs[1] = Prefab(prefabs, "Sailor");
		sailorPrefabs[1].AddComponent<Sailor>();

		// Heroes 1..5; slot 0 unused.
		heroPrefabs = new GameObject[6];
		for (int i = 1; i <= 5; i++)
		{
			heroPrefabs[i] = Prefab(prefabs, "Hero" + i);
			heroPrefabs[i].AddComponent<BigHero>();
		}

		// Pets 1..4 (PetCreator indexes its list by pet number, so slot 0 is unused).
		catchBalloonPrefab = Prefab(prefabs, "CatchBalloon");
		catchBalloonPrefab.AddComponent<CatchBalloon>();
		petPrefabs = new GameObject[5];
		for (int i = 1; i <= 4; i++)
			petPrefabs[i] = PetPrefab(i);

		Set(Child<PetCreator>(root, "PetCreator"), "m_PetPrefabList", petPrefabs);
		Set(Child<ShipCreator>(root, "ShipCreator"), "m_ShipPrefabList", shipPrefabs);
		Set(Child<SailorCreator>(root, "SailorCreator"), "m_SailorPrefabList", sailorPrefabs);
		Set(Child<HeroCreator>(root, "HeroCreator"), "m_HeroPrefabList", heroPrefabs);

		// GameManager.Start adds the docs of the device language (index 1, English, otherwise).
		string[] languages = { "ko", "en", "jp", "fr", "es", "de", "it", "zh_cn", "zh_tw", "ru" };
		docsPrefabs = new GameObject[languages.Length];
		for (int i = 0; i < languages.Length; i++)
			docsPrefabs[i] = Prefab(prefabs, "Docs_" + languages[i]);
	}

	GameObject PetPrefab(int petIdx)
	{
		GameObject go = Prefab(prefabs, "Pet" + petIdx);
		Pet pet = go.AddComponent<Pet>();
		Set(pet, "m_petIdx", petIdx);
		Set(pet, "m_PetBox", go.AddComponent<BoxCollider>());

		GameObject body = Child(go, "m_petBody");
		Set(pet, "m_petBody", body);
		UIButton petBtn = Bind(Child(body, "PetBtn"), pet, "onFishBtn");
		Set(pet, "m_PetBtn", petBtn);
		Set(pet, "m_PetBtnScale", petBtn.gameObject.AddComponent<UIButtonScale>());

		GameObject timeLabel = Child(go, "m_TimeLabelObj");
		Set(pet, "m_TimeLabelObj", timeLabel);
		Set(pet, "m_TimeLabel", timeLabel.AddComponent<UILabel>());
		Set(pet, "m_timeAlpha", timeLabel.AddComponent<TweenAlpha>());

		pet.m_ExperienceBtn = Button(go, "onExperienceBtn", pet, "onExperienceBtn");
		GameObject petTimeLabel = Child(go, "m_PetTimeLabel");
		Set(pet, "m_PetTimeLabel", petTimeLabel);
		Hide(timeLabel, pet.m_ExperienceBtn, petTimeLabel);

		Set(pet, "m_FishBtnPrefab", catchBalloonPrefab);
		Set(pet, "m_gainPrefab", rouletteGainPrefab);
		return go;
	}

}
