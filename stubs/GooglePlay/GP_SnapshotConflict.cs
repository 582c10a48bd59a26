// Stand-in for the Google Play plug-in's GP_SnapshotConflict: shape only, the stand-in never raises
// a conflict (one device, one snapshot).
using UnityEngine;

public class GP_SnapshotConflict
{
	public GP_Snapshot Snapshot { get; private set; }
	public GP_Snapshot ConflictingSnapshot { get; private set; }

	public void Resolve(GP_Snapshot snapshot)
	{
		Debug.Log("GP_SnapshotConflict: resolved with " + snapshot.meta.Title);
	}
}
