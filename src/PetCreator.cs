/*
 * Instantiates the prefab at index petNumber under the given root object.
 */
using UnityEngine;

public class PetCreator : Singleton<PetCreator>
{
    public GameObject[] m_PetPrefabList;

    public GameObject CreatePet(GameObject root, int petNumber)
    {
        return NGUITools.AddChild(root, m_PetPrefabList[petNumber]);
    }
}
