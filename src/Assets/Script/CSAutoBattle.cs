/*
 * Runs an automatic play loop through one map chapter, driven by which interface singletons
 * currently exist. Update schedules each click one second after its screen appears, and the state
 * flags make sure each step is scheduled only once. ClickPos opens the chapter info, ClickMapInfo
 * checks AP and starts the level, ClickStartBattle turns on auto fight, and ClickWin closes the
 * result screens. ClickWin then clears isInit, which starts the loop again.
 */
using UnityEngine;

public class CSAutoBattle : MonoBehaviour {
    bool isInit = false;
    bool isWaitFight = false;
    bool isInBattle = false;
    public bool isAuto = false;

    void Awake() {
        // Survives scene loads, so the loop continues across the map, battle and result scenes.
        DontDestroyOnLoad(this);
    }

    void ClickPos() {
        Debug.Log("ClickPos");
        CSDataManager.s_instance.SaveShowStory(0);
        // Speeds game time tenfold while the loop runs.
        CSGameManager.s_ChangeTimeSpeed = 10.0f;        
        var info = CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General);        
        CSInterfaceMapGeneral.s_instance.OnOpenInformation(info);
        Invoke("ClickMapInfo", 1.0f);
    }

    void ClickMapInfo() {
        Debug.Log("ClickMapInfo");
        // If the chapter needs more AP than the player has, it shows a message and the loop stops
        // here, because isWaitFight is never set.
        if (CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General).m_AP_Need > CSDataCenter.m_PKHallRoad.AP) {
            CSMessageDisplay.s_instance.OnMessageDisplay("AP 不足",3.0f);            
        }
        else {
            if (CSInterfaceMapInfo.s_instance != null) {
                CSInterfaceMapInfo.s_instance.OnBeginClick();
                isWaitFight = true;
            }
        }    
    }

    void ClickStartBattle() {
        Debug.Log("ClickStartBattle");
        isInBattle = true;
        CSInterfaceFighting.s_instance.ClickFightAuto();
    }

    void ClickWin() {
        Debug.Log("ClickWin");
        if (CSInterfaceGameOver_WinNormal.s_instance != null) {
            CSInterfaceGameOver_WinNormal.s_instance.ClickNext();
            CSMessageLevelUp.s_instance.ClickOK();
            // Clearing isInit makes Update schedule ClickPos again the next time the map interface
            // exists.
            isInit = false;
        }
    }

    void Update() {
        if (isAuto) {
            if (!isInit && CSInterfaceMapGeneral.s_instance != null) {
                isInit = true;
                Debug.Log("Wait ClickPos");
                Invoke("ClickPos", 1.0f);
            }

            if (isWaitFight && CSInterfaceFighting.s_instance != null) {
                isWaitFight = false;
                Debug.Log("Wait ClickStartBattle");
                Invoke("ClickStartBattle", 1.0f);
            }

            if (isInBattle && CSInterfaceGameOver_WinNormal.s_instance != null) {
                isInBattle = false;
                Debug.Log("Wait ClickWin");
                Invoke("ClickWin", 1.0f);
            }            
            // Applied every frame while auto mode is on, so tutorials and system locks do not
            // block the automatic clicks.
            CSSceneManager.s_instance.m_ShowTutorial = false;
            CSSceneManager.s_instance.m_LockSystem = false;
        }
    }

    void OnGUI() {
        // Shows the current general chapter level in the top-left corner once road data is loaded.
        if (CSDataCenter.m_PKHallRoad != null) {
            GUI.contentColor = new Color(1, 0, 1);
            GUI.Label(new Rect(10, 10, 100, 20), CSDataCenter.m_PKHallRoad.ChapterLevel_General.ToString());
        }
    }
}
