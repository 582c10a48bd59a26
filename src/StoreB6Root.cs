/*
 * Numbers the five stock cells 1 to 5 on Init, so at least five must be assigned.
 */
using UnityEngine;

public class StoreB6Root : MonoBehaviour
{
    [SerializeField]
    StoreB6Cell[]   m_storeB6Cell;

    public void Init()
    {
        for (int stockIdx = 0; stockIdx < 5; stockIdx++)
        {
            m_storeB6Cell[stockIdx].SetStock(stockIdx + 1);
        }
    }
}
