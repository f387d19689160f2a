using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SettingsTests
{
    // The settings screen opened with the lobby's name button: music turned down to nothing and the free-AP notice
    // switched off are saved and applied; going to the background schedules the other notices, coming back cancels them.
    [Fact]
    public void SettingsSaveVolumesAndNoticesThatPauseSchedules()
    {
        OfflineGame.Login();
        Engine.Frames(30);
        CSInterfaceBasicInfo.s_instance.gameObject.SendMessage("ClickName");
        Engine.Frames(30);
        CSInterfaceSetting setting = Object.FindObjectOfType<CSInterfaceSetting>();
        CSValueControl music = setting.transform.Find("Panel/ScrollView/Setting/Music").GetComponent<CSValueControl>();
        music.SubOver();
        Engine.Frames(60);
        music.SubOut();
        setting.ClickGetAP();

        Assert.Equal(0, PlayerPrefs.GetInt(CSAudioManager.CS_Music));
        Assert.False(CSAudioManager.m_AudioManager.GetComponent<AudioSource>().enabled);     // the music source
        Assert.Equal(0, PlayerPrefs.GetInt("Notifiy_Get_AP_Event"));

        CSDataCenter.m_PKHallRoad.AP = 0;
        GameObject root = CSSceneManager.s_instance.gameObject;
        root.SendMessage("OnApplicationPause");
        root.SendMessage("OnApplicationFocus");
        Assert.NotEqual(-1, PlayerPrefs.GetInt("KEY_Notifiy_Act_Full_Event", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("KEY_Notifiy_Get_AP_Event", -1));

        root.SendMessage("OnApplicationPause");
        Assert.Equal(-1, PlayerPrefs.GetInt("KEY_Notifiy_Act_Full_Event", -1));
    }

    // The rate-us prompt, shown on the lobby once the tutorial is done: its five-star button opens the store page and is not asked again.
    [Fact]
    public void RateUsOpensTheFiveStarPage()
    {
        OfflineGame.Login();
        Engine.Frames(30);
        CSSceneManager.s_instance.m_IsFive = true;
        CSSceneManager.s_instance.m_FiveStarUrl = "https://example.invalid/five";
        CSSceneManager.s_instance.m_TucaoUrl = "https://example.invalid/tucao";
        CSMessageEvaluation.s_instance.OnMessageDisplay();
        Assert.True(CSMessageEvaluation.s_instance.gameObject.activeSelf);

        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            CSMessageEvaluation.s_instance.gameObject.SendMessage("Click_Move");
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Contains("Application.OpenURL: https://example.invalid/five", output.ToString());
        Assert.Equal("1", PlayerPrefs.GetString("FinishEvaluation"));
        Assert.False(CSMessageEvaluation.s_instance.gameObject.activeSelf);
    }
}
