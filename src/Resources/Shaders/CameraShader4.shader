// Placeholder for the project's camera shader 4 (there is no renderer): it declares only the
// property the game sets, the effect's strength.
Shader "Custom/CameraShader4"
{
	Properties
	{
		value ("Strength", Float) = 0
	}
}
