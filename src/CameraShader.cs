/*
 * Runs the camera's image through one of four shaders each frame, in a shuffled order. Start
 * shuffles the shader indices and builds one material from the first shader. Update advances a
 * timer that fades the shader's "value" in and out and moves the material to the next shader when
 * the timer wraps. OnRenderImage draws the frame through that material.
 */
using esLibrary;
using UnityEngine;

public class CameraShader : MonoBehaviour
{
	private void Start()
	{
		this.allShaders = new Shader[]
		{
			Shader.Find("Custom/CameraShader1"),
			Shader.Find("Custom/CameraShader2"),
			Shader.Find("Custom/CameraShader3"),
			Shader.Find("Custom/CameraShader4")
		};
		// A random order of all the shaders (Fisher-Yates).
		this.randomShaderOrder = new int[this.allShaders.Length];
		for (int i = 0; i < this.randomShaderOrder.Length; i++)
		{
			this.randomShaderOrder[i] = i;
		}
		for (int i = this.randomShaderOrder.Length - 1; i > 0; i--)
		{
			// The integer Random.Range excludes its maximum, so j runs from 0 to i inclusive.
			int j = Random.Range(0, i + 1);
			int tmp = this.randomShaderOrder[i];
			this.randomShaderOrder[i] = this.randomShaderOrder[j];
			this.randomShaderOrder[j] = tmp;
		}
		this.randomShaderOrderIndex = 0;
		this.cameraShaderMaterial = new Material(this.allShaders[this.randomShaderOrder[0]]);
	}

	private void Update()
	{
		// The timer rises 0.5 per second, so one pass from -1.5 to 1.5 lasts six seconds.
		this.value += Time.deltaTime / 2f;
		if (this.value >= 1.5f)
		{
			this.value = -1.5f;
			// After the last shader the same shuffled order repeats, without a new shuffle.
			this.randomShaderOrderIndex = (this.randomShaderOrderIndex + 1) % this.allShaders.Length;
			this.cameraShaderMaterial.shader = this.allShaders[this.randomShaderOrder[this.randomShaderOrderIndex]];
		}
		// Shaders without a "value" property are drawn without being updated.
		if (this.cameraShaderMaterial.HasProperty("value"))
		{
			Debug.Log("Clamp = " + Mathf.Clamp(1.25f - Mathf.Abs(this.value), 0f, 1f));
			// At value 0 this gives 1.25 clamped to 1. At ±1.5 it gives -0.25 clamped to 0. So the
			// effect holds at full strength for the middle second and is at 0 when the shader
			// changes.
			this.cameraShaderMaterial.SetFloat("value", Mathf.Clamp(1.25f - Mathf.Abs(this.value), 0f, 1f));
		}
	}

	private void OnRenderImage(RenderTexture sourceRenderTexture, RenderTexture destinationRenderTexture)
	{
		// With Repeat wrapping, UVs outside 0 to 1 sample the image tiled instead of stretching
		// its edge pixels.
		sourceRenderTexture.wrapMode = TextureWrapMode.Repeat;
		Graphics.Blit(sourceRenderTexture, destinationRenderTexture, this.cameraShaderMaterial);
	}

	private int[] randomShaderOrder;

	private int randomShaderOrderIndex;

	private Shader[] allShaders;

	private Material cameraShaderMaterial;

	/// <summary>
	/// Starting at -1.5 means the first shader starts at strength 0.
	/// </summary>
	private float value = -1.5f;
}
