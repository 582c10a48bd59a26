// Stand-in for the esLibrary package: only its namespace is needed (CameraShader imports it and
// uses nothing from it).
namespace esLibrary
{
	internal static class Namespace
	{
	}
}
