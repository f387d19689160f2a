using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SettingsTests
{
    // The settings screen opened with the top bar's name: music held down to nothing, the free-AP notice and the chapter
    // stories switched off are saved and applied, and the screen closes; going to the background schedules the other
    // notices, coming back cancels them.
    [Fact]
    public void SettingsSaveVolumesAndNoticesThatPauseSchedules()
    {
        OfflineGame.Login();
        CSInterfaceSetting setting = Open();
        Hold(setting, "Panel/ScrollView/Setting/Music/Minus", 60);
        Engine.Click(setting, "Panel/ScrollView/Setting/GetAP/btnOn");
        Engine.Click(setting, "Panel/ScrollView/Setting/Story/btnOn");

        Assert.Equal(0, PlayerPrefs.GetInt(CSAudioManager.CS_Music));
        Assert.Equal("0", setting.transform.Find("Panel/ScrollView/Setting/Music/Value").GetComponent<UILabel>().text);
        Assert.False(CSAudioManager.m_AudioManager.GetComponent<AudioSource>().enabled);     // the music source
        Assert.Equal(0, PlayerPrefs.GetInt("Notifiy_Get_AP_Event"));
        Assert.True(setting.transform.Find("Panel/ScrollView/Setting/GetAP/btnOff").gameObject.activeSelf);
        Assert.False(CSDataManager.s_instance.GetShowStory());
        Engine.Click(setting, "Panel/Close");
        Engine.Until(() => Object.FindObjectOfType<CSInterfaceSetting>() == null);

        CSDataCenter.m_PKHallRoad.AP = 0;
        GameObject root = CSSceneManager.s_instance.gameObject;
        root.SendMessage("OnApplicationPause", true, SendMessageOptions.RequireReceiver);
        Assert.NotEqual(-1, PlayerPrefs.GetInt("KEY_Notifiy_Act_Full_Event", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("KEY_Notifiy_Get_AP_Event", -1));

        root.SendMessage("OnApplicationPause", false, SendMessageOptions.RequireReceiver);    // back before the focus comes
        root.SendMessage("OnApplicationFocus");
        Assert.Equal(-1, PlayerPrefs.GetInt("KEY_Notifiy_Act_Full_Event", -1));
    }

    // Log out from the settings: the lobby goes and the login screen comes back, where the account logs in again.
    [Fact]
    public void LogOutReturnsToTheLoginScreen()
    {
        OfflineGame.Login();
        CSInterfaceSetting setting = Open();

        Engine.Click(setting, "Panel/LogOut");
        Engine.Until(() => CSInterfaceLogin.s_instance != null && CSInterfaceLogin.s_instance.transform.Find("BtnLogin").gameObject.activeInHierarchy);

        Assert.Null(CSInterfaceLobby.s_instance);
        Assert.Equal(string.Empty, CSDataCenter.s_instance.m_sessionKey);
        Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
        Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/Second_Binding/btn_Login");
        Engine.Until(() => CSInterfaceLobby.s_instance != null);
    }

    // The settings' invite panel: the player's own code is copied, a friend's code is sent, and the server's push
    // counts the invites.
    [Fact]
    public void InviteCodeIsSentAndInvitesAreCounted()
    {
        OfflineGame.Login();
        CSInterfaceSetting setting = Open();
        Loopback server = OfflineGame.GoOnline();
        int result = -1;
        System.Action<int> onInvite = error => result = error;
        EntertainIDS2C.onRespond += onInvite;

        Engine.Click(setting, "Panel/Invite");
        Engine.Click(setting, "InvitePanel/Copy");
        setting.transform.Find("InvitePanel/Input").GetComponent<UIInput>().value = "1110910579";
        Engine.Click(setting, "InvitePanel/OK");
        server.Reply("EntertainIDS2C", OfflineGame.Json("{ \"res\": 0 }"));
        server.Reply("NoticeUpdateEntertainS2C", OfflineGame.Json("{ \"entertain_times\": 3 }"));
        EntertainIDS2C.onRespond -= onInvite;

        Assert.Equal(setting.transform.Find("InvitePanel/SelfCode").GetComponent<UILabel>().text, GUIUtility.systemCopyBuffer);
        Assert.Equal("1110910579", server.Sent("EntertainIDC2S")[CSSharedData.AUID]);
        Assert.Equal(0, result);
        Assert.Equal(3, CSDataCenter.s_instance.m_InviteCount);
        Assert.False(setting.transform.Find("InvitePanel/OK").gameObject.activeSelf);   // one code a player
    }

    // The language the player picks in the settings (offered when the scene turns the choice on) is saved for the
    // restart the game asks for.
    [Fact]
    public void LanguagePickedInTheSettingsIsSavedForTheRestart()
    {
        OfflineGame.Login(() => CSSceneManager.s_instance.m_IsSelectLanguage = true);
        CSInterfaceSetting setting = Open();

        Engine.Click(setting, "Panel/Language");
        Engine.Click(setting, "LanguagePanel/Cht");

        Assert.Equal((int)CSSceneManager.CSLanguage.TraditionalChinese, PlayerPrefs.GetInt("GameLanguage"));
        Assert.False(setting.transform.Find("LanguagePanel").gameObject.activeSelf);
    }

    // The settings screen, opened as the user does: the name on the top bar.
    internal static CSInterfaceSetting Open()
    {
        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/HallroaInfo/Name");
        Engine.Frames(30);
        return Object.FindObjectOfType<CSInterfaceSetting>();
    }

    // A press held on a control for some frames, then released, as the input sends them.
    static void Hold(Component screen, string path, int frames)
    {
        GameObject control = screen.transform.Find(path).gameObject;
        Assert.True(control.activeInHierarchy, "no " + path + " shown");
        control.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        Engine.Frames(frames);
        control.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
    }
}
