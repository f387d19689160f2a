/*
 * Links every sign to this manager in Start and routes sign hits to the actor at the given index,
 * ignoring indices outside m_ActorList.
 */
using UnityEngine;

public class CSTrafficSignManager : MonoBehaviour
{
    public CSTrafficSignItem[] m_TrafficSignList;
    public CSActor[] m_ActorList;

    void Start()
    {
        foreach (var item in m_TrafficSignList)
        {
            item.Init(this);
        }
    }

    public void CallActorNextDirection(int actorIndex, CSRoadState nowRoadState, Transform turnPositiion)
    {
        if (m_ActorList.Length > actorIndex && actorIndex >= 0)
        {
            m_ActorList[actorIndex].ChangeDirectionOfTravel(nowRoadState, turnPositiion);
        }
    }
}
