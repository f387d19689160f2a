/*
 * Drives the login screen as a player would: OnClick is sent to its views by path, Engine.Until
 * waits for the screen to react, and the account and world are then checked in CSDataManager,
 * CSNetworkManager and PlayerPrefs. Each test calls Engine.Reset first. The binding test starts
 * the in-process game server, aims the online world at its port and stops the server in finally.
 * The comma test stands for a second start by carrying persistentDataPath across a second reset.
 */
using System.Net.Http;
using UnityEngine;
using Xunit;

// The login screen's accounts and worlds: binding a guest account to a name and password, and choosing a world.
[Collection("Engine")]
public class AccountTests
{
    /// <summary>
    /// The two worlds' IDs in the database; after a reset the login screen starts on the online
    /// one.
    /// </summary>
    const int OnlineWorld = 1;
    const int OfflineWorld = 2;

    [Fact]
    public void GuestBindsToANameAndLogsInWithIt()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        try
        {
            // a returning guest: known to the login server and saved on the device
            using (HttpClient client = new HttpClient())
                client.Send(new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:" + port + "/BALoginServer/Login/Create?acc=guest123&pwd=guestpw"));
            PlayerPrefs.SetString("Account_0", "guest123,guestpw,0,1,");
            PlayerPrefs.SetString("LoginAccountRecord", "guest123");
            OfflineGame.ToLoginScreen();
            CSNetwork world = CSDatabase.instance.GetNetworkInfoDataByID(OnlineWorld).Copy();
            // Aimed at the test's server, so the binding and login requests reach it instead of
            // the world's own address.
            world.m_IP = "127.0.0.1:" + port;
            CSNetworkManager.s_instance.SetNetwork(world);

            View("BtnLogin").SendMessage("OnClick");
            View("LoginPanel/Second_Binding/btn_Binding").SendMessage("OnClick");
            View("LoginPanel/Binding/Account").GetComponent<UIInput>().value = "boxer01";
            View("LoginPanel/Binding/Password").GetComponent<UIInput>().value = "secret01";
            View("LoginPanel/Binding/Password_R").GetComponent<UIInput>().value = "secret01";
            View("LoginPanel/Binding/BtnBinding").SendMessage("OnClick");
            // Binding answers asynchronously. The panel for a bound account turning on marks the
            // end of binding, and without this wait the asserts below would run too early.
            Engine.Until(() => View("LoginPanel/Second_NoBinding").activeSelf);

            Assert.Equal("boxer01", CSDataManager.s_instance.GetCurrentAccount());
            Assert.Equal(1, CSDataManager.s_instance.GetCurrentType());
            // The saved record is rewritten in place: the new name and password replace the
            // guest's, and the third field goes from 0 to 1.
            Assert.Equal("boxer01,secret01,1,1,", PlayerPrefs.GetString("Account_0"));
            Assert.Equal("boxer01", PlayerPrefs.GetString("LoginAccountRecord"));

            // the bound account logs in: the login server accepts the name and password
            View("LoginPanel/Second_NoBinding/btn_Login").SendMessage("OnClick");
            Engine.Until(() => !View("LoginPanel").activeSelf);
            Assert.False(string.IsNullOrEmpty(CSInterfaceLogin.s_instance.m_TokenRecord));
        }
        finally
        {
            // Stopped even when an assert fails, so the server does not outlive the test.
            server.Stop();
        }
    }

    // An account registered with a comma in its password is saved on the device; the game started again reads it back
    // whole, with its world.
    [Fact]
    public void PasswordWithACommaIsReadBackWhenTheGameStartsAgain()
    {
        Engine.Reset();
        OfflineGame.ToLoginScreen();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        OfflineGame.Register("boxer02", password: "pass,word");
        Engine.Until(() => CSDataManager.s_instance.GetCurrentAccount() == "boxer02");

        // The device folder is kept across the reset so that the second start reads what the first
        // saved there.
        string device = Application.persistentDataPath;   // the game started again on the same device
        Engine.Reset();
        Application.persistentDataPath = device;
        OfflineGame.ToLoginScreen();
        Assert.Equal("pass,word", CSDataManager.s_instance.GetCurrentPassword());
        Assert.Equal(OfflineWorld, CSDataManager.s_instance.GetCurrentNetworkId());
    }

    [Fact]
    public void WorldChosenFromTheListBecomesTheCurrentWorld()
    {
        Engine.Reset();
        OfflineGame.ToLoginScreen();
        Assert.Equal(OnlineWorld, CSNetworkManager.s_NowNetwork.m_ID);

        View("BtnNowNetwork").SendMessage("OnClick");
        Transform list = View("ServerPanel/List").transform;
        // Two entries; the loop clicks the one whose Name label reads Offline.
        Assert.Equal(2, list.childCount);
        foreach (Transform element in list)
        {
            if (element.Find("Name").GetComponent<UILabel>().text == "Offline")
                element.gameObject.SendMessage("OnClick");
        }

        Assert.Equal(OfflineWorld, CSNetworkManager.s_NowNetwork.m_ID);
        Assert.Equal("Offline", View("BtnNowNetwork/Name").GetComponent<UILabel>().text);
        Assert.Equal(OfflineWorld, PlayerPrefs.GetInt("BA_NetworkId"));
        Assert.False(View("ServerPanel").activeSelf);
    }

    /// <summary>
    /// Transform.Find returns null for a path that does not exist, so a wrong path fails here with
    /// a NullReferenceException.
    /// </summary>
    static GameObject View(string path)
    {
        return CSInterfaceLogin.s_instance.transform.Find(path).gameObject;
    }
}
