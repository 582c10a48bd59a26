// Placeholder for the project's camera shader 2 (there is no renderer): it declares only the
// property the game sets, the effect's strength.
Shader "Custom/CameraShader2"
{
	Properties
	{
		value ("Strength", Float) = 0
	}
}
