// Stands in for NGUI's UISpriteData: where one sprite lies in its atlas texture (y counted from the top).
[System.Serializable]
public class UISpriteData
{
	public string name = "";
	public int x;
	public int y;
	public int width;
	public int height;
}
