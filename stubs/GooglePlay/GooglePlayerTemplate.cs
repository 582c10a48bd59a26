// Stand-in for the Google Play plug-in's GooglePlayerTemplate: the signed-in player.
public class GooglePlayerTemplate
{
	public GooglePlayerTemplate(string name)
	{
		this.name = name;
	}

	public string name { get; private set; }
}
