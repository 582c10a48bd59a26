/*
 * Shows the voyage map: a distance label and ship icon refreshed about once a second, ports
 * revealed up to the current target port, and a button into the scenario page. The route has 500
 * points, ten per leg between ports, indexed from targetPortIdx and the leg progress. Open snaps
 * the ship into place and centers the view; later progress tweens it.
 */
using UnityEngine;
using DG.Tweening;

public class WorldMap : MonoBehaviour
{
    [SerializeField]
    MapUI           m_uiMap;

    [SerializeField]
    GameObject      m_centerPointObj;

    [SerializeField]
    UICenterOnChild m_centerPoint;

    [SerializeField]
    GameObject      m_shipIconObj;

    [SerializeField]
    UILabel         m_DistanceTextLabel;

    [SerializeField]
    UILabel         m_DistanceLabel;

    [SerializeField]
    GameObject[]    m_portList;

    [SerializeField]
    GameObject[]    m_allRouteList;

    [SerializeField]
    GameObject      m_mapView;

    [SerializeField]
    ScenarioPage    m_scenarioPage;

    [SerializeField]
    GameObject      m_scenarioBtn;

    /// <summary>
    /// Time gathered toward the next one-second refresh; reset to zero after each refresh.
    /// </summary>
    float           m_deltaTime;
    /// <summary>
    /// Leg progress in whole tenths; a change triggers a ship move.
    /// </summary>
    int             m_movePoint;
    /// <summary>
    /// False while Open positions the ship, which makes ShipUpdate snap instead of tween.
    /// </summary>
    bool            m_open;

// Public Member Functions ////////////////////////////////////////////////////
    
    // MonoBehaviour
    void Start()
    {
        m_DistanceTextLabel.text = LocalTable.text("UI_TOTALDISTANCE_DISC");
    }
    
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts fixed steps
        // until a second has passed.
        m_deltaTime += Time.deltaTime;

        if (m_deltaTime < 1f)
        {
            return; // 1초 마다 업데이트
        }

        // Fewer decimals are shown as distance grows: distance 12 with distanceAdd 0.5 reads
        // 12.50, 512 with 0.5 reads 512.5, and 1000 or more shows distance alone.
        if(m_uiMap.distance < 100)
        {
            m_DistanceLabel.text = string.Format("{0:0}{1:.00} {2}", m_uiMap.distance, m_uiMap.distanceAdd, LocalTable.text("UI_DISTANCE"));
        }
        else if (m_uiMap.distance < 1000)
        {
            m_DistanceLabel.text = string.Format("{0:0}{1:.0} {2}", m_uiMap.distance, m_uiMap.distanceAdd, LocalTable.text("UI_DISTANCE"));
        }
        else
        {
            m_DistanceLabel.text = string.Format("{0} {1}", m_uiMap.distance, LocalTable.text("UI_DISTANCE"));
        }

        // Progress 0.37 gives point 3; the ship moves only when this whole step changes.
        if (m_movePoint != (int)(m_uiMap.distanceProgress * 10))
        {
            m_movePoint = (int)(m_uiMap.distanceProgress * 10);
            ShipUpdate();
        }
        m_deltaTime = 0f;
    }
    
    public void Open()
    {
        m_open = false;
        m_movePoint = (int)(m_uiMap.distanceProgress * 10);
        PortUpdate();
        ShipUpdate();
        m_open = true;
        // The view center starts at the ship, clamped to an x between -590 and 590, and centering
        // is then turned on.
        m_centerPointObj.transform.localPosition = m_shipIconObj.transform.localPosition;
        if(m_centerPointObj.transform.localPosition.x < -590)
        {
            m_centerPointObj.transform.localPosition = new Vector3(-590, m_centerPointObj.transform.localPosition.y, m_centerPointObj.transform.localPosition.z); 
        }
        else if (m_centerPointObj.transform.localPosition.x > 590)
        {
            m_centerPointObj.transform.localPosition = new Vector3(590, m_centerPointObj.transform.localPosition.y, m_centerPointObj.transform.localPosition.z);
        }
        m_centerPoint.enabled = true;
    }

    // Function
    public void PortUpdate()
    {
        // The scenario button appears only when record_port is above 0 and the story is not
        // switched off.
        if (Singleton<GameManager>.instance.userSaveData.record_port > 0 && Singleton<GameManager>.instance.m_storyOff == false)
        {
            if (m_scenarioBtn.activeSelf == false)
            {
                NGUITools.SetActive(m_scenarioBtn, true);
            }
        }
        else
        {
            if (m_scenarioBtn.activeSelf == true)
            {
                NGUITools.SetActive(m_scenarioBtn, false);
            }
        }
            // 방문한 항구 보여주기
        for (int idx = 0; idx < (m_uiMap.targetPortIdx - 1); idx++)
        {
            // Ports before targetPortIdx - 1 are shown and the rest, up to 50, are hidden, so
            // targetPortIdx 4 shows ports 0 to 2. The second loop expects targetPortIdx of at
            // least 1.
            if (m_portList[idx].activeSelf == false)
            {
                NGUITools.SetActive(m_portList[idx], true);
            }
        }

        // 방문하지 않은 항구 비활성화
        for (int idx = (m_uiMap.targetPortIdx-1); idx < 50; idx++)
        {
            if (m_portList[idx].activeSelf == true)
            {
                NGUITools.SetActive(m_portList[idx], false);
            }
        }
    }

    private void ShipUpdate()
    {
        // 지도 포인트
        int routePoint = (m_uiMap.targetPortIdx - 1) * 10 + m_movePoint;
        Debug.Log("Point = " + routePoint);

        if (m_open == false)
        {
            if(routePoint > 499)
            {
                routePoint = 499;
            }
            m_shipIconObj.transform.localPosition = m_allRouteList[routePoint].transform.localPosition;
        }
        else
        {
            if (routePoint > 499)
            {
                return;
            }
            m_shipIconObj.transform.DOLocalMove(m_allRouteList[routePoint].transform.localPosition, 1.0f);
        }

    }

    public void CenterPointOff()
    {
        // Turns off the centering that Open enabled.
        m_centerPoint.enabled = false;
    }

    public void ScenarioBtn()
    {
        // Hides the map view while the scenario page is open; ScenarioClose shows it again, and
        // MapClose refuses to close while the page is active.
        SoundManager.PlayButtonClickSound();
        if (m_scenarioPage.gameObject.activeSelf == false)
        {
            NGUITools.SetActive(m_mapView, false);
            NGUITools.SetActive(m_scenarioPage.gameObject, true);
            m_scenarioPage.Open();
        }
    }

    public void ScenarioClose()
    {
        if (m_mapView.activeSelf == false)
        {
            NGUITools.SetActive(m_mapView, true);
        }
    }

    public void MapClose()
    {
        if (m_scenarioPage.gameObject.activeSelf == true)
        {
            return;
        }
        else
        {
            SoundManager.PlayButtonClickSound();
            NGUITools.SetActive(gameObject, false);
        }
    }
}
