// Placeholder for the rebirth fade shader (there is no renderer): it declares only the property
// CameraEffect sets, the fade.
Shader "Hidden/RebirthEffect"
{
	Properties
	{
		value ("Fade", Float) = 0
	}
}
