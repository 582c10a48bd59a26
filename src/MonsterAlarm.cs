/*
 * Shows the localized monster warning on its label at start.
 */
using UnityEngine;

public class MonsterAlarm : MonoBehaviour {

    [SerializeField] UILabel m_bossLabel;

    void Start()
    {
        m_bossLabel.text = LocalTable.text("UI_MONSTER_WARNING");
    }
}
