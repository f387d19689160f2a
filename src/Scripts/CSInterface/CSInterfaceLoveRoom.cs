/*
 * Publishes itself as s_instance. On start it sets the basic info and role light to NULL and hides
 * battle loading; on destroy it clears s_instance and, unless quitting, calls ChangeMusic(5, true)
 * and hides the message item.
 */
using UnityEngine;

public class CSInterfaceLoveRoom : MonoBehaviour
{
    public static CSInterfaceLoveRoom s_instance;

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;

        if (!CSGameApplication.isQuitting)
        {
            CSAudioManager.m_AudioManager.ChangeMusic(5, true);
            CSMessageItem.s_instance.OnMessageHide();
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
    private void Start()
    {
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.NULL);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);

        CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
    }
}
