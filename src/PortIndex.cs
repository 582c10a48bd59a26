/// <summary>
/// Ports with a meaning of their own.
/// </summary>
public enum PortIndex
{
	NapPort = 1
}
