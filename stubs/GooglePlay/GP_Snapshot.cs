// Stand-in for the Google Play plug-in's GP_Snapshot: a saved-games snapshot, its data and its
// meta.
using System.Text;

public class GP_Snapshot
{
	public GP_Snapshot(GP_SnapshotMeta meta, byte[] bytes)
	{
		this.meta = meta;
		this.bytes = bytes;
	}

	public GP_SnapshotMeta meta { get; private set; }
	public byte[] bytes { get; private set; }

	public string stringData
	{
		get { return Encoding.UTF8.GetString(bytes); }
	}
}
