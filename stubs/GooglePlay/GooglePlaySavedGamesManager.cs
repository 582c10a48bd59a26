// Stand-in for the Google Play plug-in's GooglePlaySavedGamesManager (Google Play cloud save): one
// snapshot kept in <persistentDataPath>/GooglePlaySnapshot.json. The picker answers as a player
// would: where it offers "new save" the player picks it, otherwise the player picks the stored
// snapshot. Answers come on the next frame; ActionConflict is never raised.
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	public static event Action ActionNewGameSaveRequest;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SnapshotConflict> ActionConflict;

	private static string SnapshotPath
	{
		get { return Path.Combine(Application.persistentDataPath, "GooglePlaySnapshot.json"); }
	}

	/// <summary>
	/// maxNumberOfSavedGamesToShow and allowDelete are ignored here, while the Google Play picker
	/// uses them to limit the listed saves and to offer deletion.
	/// </summary>
	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
	{
		Debug.Log("GooglePlaySavedGamesManager: saved games UI '" + title + "'");
		Engine.NextFrame(() =>
		{
			if (allowAddButton)
			{
				ActionNewGameSaveRequest?.Invoke();
				return;
			}
			GP_Snapshot snapshot = ReadSnapshot();
			GP_SpanshotLoadResult result = snapshot != null
				? new GP_SpanshotLoadResult(true, "Snapshot loaded", snapshot)
				: new GP_SpanshotLoadResult(false, "No saved game", null);
			ActionGameSaveLoaded?.Invoke(result);
		});
	}

	/// <summary>
	/// The cover image and played time are dropped here, where Google Play keeps both with the
	/// snapshot.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long PlayedTime)
	{
		Debug.Log("GooglePlaySavedGamesManager: saving snapshot " + name);

		Hashtable saved = new Hashtable();
		saved["name"] = name;
		saved["description"] = description;
		saved["data"] = spanshotData;
		saved["lastModified"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		Engine.NextFrame(() =>
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(SnapshotPath, easy.JSON.JsonEncode(saved));
			ActionGameSaveResult?.Invoke(new GP_SpanshotLoadResult(true, "Snapshot saved", ReadSnapshot()));
		});
	}

	private static GP_Snapshot ReadSnapshot()
	{
		if (!File.Exists(SnapshotPath))
			return null;
		Hashtable saved = easy.JSON.JsonDecode(File.ReadAllText(SnapshotPath)) as Hashtable;
		if (saved == null)
			return null;

		GP_SnapshotMeta meta = new GP_SnapshotMeta();
		meta.Title = (string)saved["name"];
		meta.Description = (string)saved["description"];
		meta.CoverImageUrl = "";
		meta.LastModifiedTimestamp = Convert.ToInt64(saved["lastModified"]);
		return new GP_Snapshot(meta, Encoding.UTF8.GetBytes((string)saved["data"] ?? ""));
	}
}
