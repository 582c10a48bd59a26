using UnityEngine;

/// <summary>
/// Base of the game's managers: instance is the live object of T in the scene, or a new GameObject
/// with T when there is none. A destroyed instance counts as missing, as Unity's == null says.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = (T)Object.FindObjectOfType(typeof(T));

				if (m_instance == null)
					m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return m_instance;
		}
	}
}
