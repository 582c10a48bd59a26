// Stand-in for the Google Play plug-in's GP_SnapshotMeta: the description of a saved-games
// snapshot.
public class GP_SnapshotMeta
{
	public string Title { get; internal set; }
	public string Description { get; internal set; }
	public string CoverImageUrl { get; internal set; }
	public long LastModifiedTimestamp { get; internal set; }
}
