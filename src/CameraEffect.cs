using UnityEngine;

/// <summary>
/// Screen effect played after a rebirth. RebirthPopup enables it and calls StartEffect once the
/// rebirth is saved; the screen fades out over m_effectTime seconds, then the game restarts from
/// the Loading scene so the saved rebirth takes effect (UserSaveData.RebirthStart).
/// </summary>
public class CameraEffect : MonoBehaviour
{
	[SerializeField] private float m_effectTime = 2.0f;

	private Material m_effectMaterial;
	private float m_time;
	private bool m_bStart;

	public void StartEffect()
	{
		if (m_effectMaterial == null)
			m_effectMaterial = new Material(Shader.Find("Hidden/RebirthEffect"));

		m_time = 0f;
		m_effectMaterial.SetFloat("value", 0f);
		m_bStart = true;
	}

	void Update()
	{
		if (!m_bStart)
			return;

		m_time += Time.deltaTime;
		m_effectMaterial.SetFloat("value", Mathf.Clamp01(m_time / m_effectTime));

		if (m_time >= m_effectTime)
		{
			m_bStart = false;
			Application.LoadLevel("Loading");
		}
	}

	void OnRenderImage(RenderTexture sourceRenderTexture, RenderTexture destinationRenderTexture)
	{
		if (m_effectMaterial != null)
			Graphics.Blit(sourceRenderTexture, destinationRenderTexture, m_effectMaterial);
	}
}
