/*
 * Trigger on a traffic sign: when a collider tagged "Moonshine" whose object name parses as an
 * integer enters, it asks the manager to turn that actor to this sign's direction at this sign's
 * transform.
 */
using UnityEngine;

public class CSTrafficSignItem : MonoBehaviour
{
    [SerializeField]
    private CSRoadState m_DirectionOfTravel;

    private CSTrafficSignManager m_Manager;
    
    public void Init(CSTrafficSignManager manager)
    {
        m_Manager = manager;
    }

    void OnTriggerEnter(Collider other)
    {
        // Triggers are ignored until the manager's Start has called Init.
        if (m_Manager == null)
            return;

        if (other.tag == "Moonshine")
        {
            int index = -1;
            if (int.TryParse(other.name, out index))
            {
                m_Manager.CallActorNextDirection(index, m_DirectionOfTravel, this.transform);
            }
        }
    }
}
