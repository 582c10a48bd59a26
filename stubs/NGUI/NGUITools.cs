// Stands in for NGUI's NGUITools: adding children, switching objects on and off, destroying.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab placed under the parent at local position zero, scale one.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		Place(go, parent);
		return go;
	}

	/// <summary>
	/// Switching on activates the object and, where none of its children is active, its children
	/// by the same rule (so a tree that was switched off as a whole comes back whole, while children
	/// hidden on purpose beside visible ones stay hidden). Switching off deactivates the object only.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform);
		}
		go.SetActive(state);
	}

	/// <summary>Destroys the object at the end of the frame; a GameObject leaves its parent now.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	static void Place(GameObject go, GameObject parent)
	{
		if (go == null || parent == null)
		{
			return;
		}
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	static void Activate(Transform t)
	{
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf)
			{
				return;
			}
		}
		foreach (Transform child in t)
		{
			Activate(child);
			child.gameObject.SetActive(true);
		}
	}
}
