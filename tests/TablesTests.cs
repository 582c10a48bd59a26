// Tables: every text key the code uses has a text, and the texts that callers format hold the
// placeholders they fill. (The loader bringing GameManager into Init is StartTests' first test:
// the loading overlay goes only after Init, which runs only once the loader has reported.)
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TablesTests
{
	static string SourceDir()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "src")))
			dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "src");
	}

	[Fact]
	public void EveryKeyTheCodePassesToLocalTableHasAText()
	{
		Regex literal = new Regex("LocalTable\\.text\\(\\s*\"([A-Z0-9_]+)\"\\s*\\)");
		var keys = Directory.GetFiles(SourceDir(), "*.cs")
			.SelectMany(f => literal.Matches(File.ReadAllText(f)).Select(m => m.Groups[1].Value))
			.Distinct().ToList();
		Assert.True(keys.Count > 80);
		Assert.All(keys, k => Assert.NotNull(LocalTable.text(k)));

		Assert.All(Enumerable.Range(1, 4), p => Assert.NotNull(LocalTable.text(string.Format("PET{0}_INFO2", p))));
		Assert.All(Enumerable.Range(1, 27), f => Assert.NotNull(LocalTable.text(FishTable.fishname(FishTable.key(f)))));
		Assert.All(Enumerable.Range(1, 30), s => Assert.NotNull(LocalTable.text(ShipTable.shipName(s))));
		Assert.All(Enumerable.Range(2, 50), p => Assert.NotNull(LocalTable.text(PortTable.portName(p))));
		Assert.All(Enumerable.Range(1, 18), a => Assert.NotNull(LocalTable.text(AchievementsTable.desc(a))));
		Assert.All(Enumerable.Range(1, 7), s => Assert.NotNull(LocalTable.text(SailorTable.nickName(s))));
		Assert.All(Enumerable.Range(1, 4), p => Assert.NotNull(LocalTable.text(PetListTable.petName(p))));
	}

	[Fact]
	public void FormattedTextsHoldThePlaceholdersTheirCallersFill()
	{
		var placeholders = new (string key, int count)[]
		{
			("UI_FISH_AMOUNT", 2), ("UI_GOLDFISH_WEIGHT", 1), ("UI_SHOP_POTION_ITEM1_DESC", 2),
			("UI_SHOP_POTION_ITEM4_DESC", 2), ("UI_MINIGAME_COUNT", 1), ("UI_MINIGAME_SCORETABLE3", 1),
			("BT_MINIGAME2", 1), ("UI_SAILOR_INFO1", 2), ("UI_SAILOR_INFO2", 1), ("UI_SHIP_INFO1", 1),
			("UI_SHIP_INFO2", 1), ("PET1_INFO2", 2),
		};
		foreach (var (key, count) in placeholders)
		{
			string text = LocalTable.text(key);
			for (int i = 0; i < count; i++)
				Assert.Contains("{" + i + "}", text);
			string.Format(text, Enumerable.Range(0, count).Select(i => (object)i).ToArray());
		}
	}
}
