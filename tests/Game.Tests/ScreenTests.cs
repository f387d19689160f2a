/*
 * Each theory row names one lobby screen: the test logs into the offline world, opens that screen
 * the way the user does (a lobby button, or the top bar for AP), waits some frames, and then
 * checks what is shown against CSDataCenter and CSDatabase. Shown counts only active components
 * anywhere in the scene, so its lengths equal the number of visible entries. Labels collects every
 * label under a component, hidden ones included, for substring checks. The "Engine" collection
 * keeps these tests from running in parallel with others in that collection, because they share
 * the game's static singletons.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The lobby's screens opened as the lobby's buttons open them, in the offline world after its login.
[Collection("Engine")]
public class ScreenTests
{
    [Theory]
    [InlineData("Store")]
    [InlineData("Lottery")]
    [InlineData("LotteryChoice")]
    [InlineData("SignIn")]
    [InlineData("Mail")]
    [InlineData("Friend")]
    [InlineData("Activity")]
    [InlineData("AP")]
    public void LobbyScreenOpensWithItsData(string screen)
    {
        // Login runs first because the data center and the lobby singletons used below exist only
        // after it.
        OfflineGame.Login();
        CSDataCenter data = CSDataCenter.s_instance;
        switch (screen)
        {
            case "Store":
                Engine.Click(CSInterfaceLobby.s_instance, "STORE/Button");
                Engine.Frames(30);
                // The store must show exactly one item for each normal store entry, and the first
                // shown item must carry the name of the first entry's item.
                CSStoreData first = (CSStoreData)data.GetStoreDataByType(StoreType.Normal)[0];
                Assert.Equal(data.GetStoreDataByType(StoreType.Normal).Count, Shown<CSInterfaceStoreItem>().Length);
                // This is a substring match, so the label may hold more text than the item's name.
                Assert.Contains(Labels(Shown<CSInterfaceStoreItem>()[0]), text => text.Contains(CSDatabase.instance.GetItemInfoById(first.m_ItemID).m_name));
                break;
            case "Lottery":
            case "LotteryChoice":
                // The offline gacha's special pool is the cosplay one (its pseudo reply's type 2), shown by the choice panel's script.
                CSInterfaceLottery.s_LotteryType = screen == "Lottery" ? CSInterfaceLottery.LotteryType.Normal : CSInterfaceLottery.LotteryType.Cosplay;
                Engine.Click(CSInterfaceLobby.s_instance, "GASHAPON/Button");
                Engine.Frames(60);
                Assert.Equal("InterfaceLottery", CSUIsManager.s_MainPanel.name);
                if (screen == "Lottery")
                {
                    CSInterfaceLotteryNormal normal = Shown<CSInterfaceLotteryNormal>().Single();
                    Engine.Click(normal, "BtnInfo");
                    // NotEmpty keeps the next count comparison from passing with zero rewards and
                    // zero shown items.
                    Assert.NotEmpty(data.m_LotteryItemArrayNormal.RewardOne);
                    Assert.Equal(data.m_LotteryItemArrayNormal.RewardOne.Count, normal.GetComponentsInChildren<CSItemObject>(false).Length);
                    int coins = CSDataCenter.m_PKHallRoad.Coin_General;
                    Engine.Click(normal, "Ten");                           // a ten-draw, paid in gold
                    Engine.Frames(150);
                    // The gold balance must drop by exactly the cost read from the table with
                    // these same arguments.
                    Assert.Equal(coins - CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 1, true).m_Cost, CSDataCenter.m_PKHallRoad.Coin_General);
                    Assert.Equal(10, CSInterfaceLottery.s_instance.transform.Find("MessageItem/MultiItemPanel/Attach").GetComponentsInChildren<CSItemObject>(false).Length);
                    // closed, then the virtual ten-draw, paid in diamonds: its rare pieces shown one by one with no button, then
                    // all ten with the summary's buttons, closed
                    Transform result = CSInterfaceLottery.s_instance.transform.Find("MessageItem");
                    Engine.Click(result, "MultiItemPanel/BtnClose");
                    Assert.False(result.gameObject.activeSelf);
                    int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
                    Engine.Click(CSInterfaceLottery.s_instance, "Tabs/Virtual");
                    // One frame lets the tab switch take effect before the virtual panel's Ten
                    // button is clicked.
                    Engine.Frames(1);
                    Engine.Click(CSInterfaceLottery.s_instance, "Virtual/Ten");
                    Engine.Until(() => result.Find("RareMultiItemPanel").gameObject.activeSelf);
                    // While the rare panel is up, exactly one piece is shown at a time, and no
                    // active button exists anywhere under the result.
                    Assert.Single(result.Find("RareMultiItemPanel/Attach").GetComponentsInChildren<CSItemObject>(false));
                    Assert.Empty(result.GetComponentsInChildren<UIButton>(false));
                    // The longer limit leaves room for the rare pieces to be shown in turn before
                    // the summary's close button appears.
                    Engine.Until(() => result.Find("MultiItemPanel/BtnClose").gameObject.activeInHierarchy, 1800);
                    Assert.Equal(diamonds - CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Virtual, 1, true).m_Cost, CSDataCenter.m_PKHallRoad.Coin_Virtual);
                    Assert.Equal(10, result.Find("MultiItemPanel/Attach").GetComponentsInChildren<CSItemObject>(false).Length);
                    // The arrays are compared element by element, so every active button under the
                    // result must belong to MultiItemPanel.
                    Assert.Equal(result.Find("MultiItemPanel").GetComponentsInChildren<UIButton>(false), result.GetComponentsInChildren<UIButton>(false));
                    Engine.Click(result, "MultiItemPanel/BtnClose");
                    Assert.False(result.gameObject.activeSelf);
                }
                else
                {
                    CSInterfaceLotteryChoice choice = Shown<CSInterfaceLotteryChoice>().Single();
                    // Some label on the choice panel must contain the cosplay pool's accumulated
                    // draw count.
                    Assert.Contains(Labels(choice), text => text.Contains(data.m_LotteryAccTimes_Cosplay.ToString()));
                    Engine.Click(choice, "BtnInfo");
                    Assert.NotEmpty(data.m_LotteryItemArrayCosplay.RewardOne);
                    // The info view shows the cosplay pool's single rewards plus every entry of
                    // the general lottery item array.
                    Assert.Equal(data.m_LotteryItemArrayCosplay.RewardOne.Count + data.m_LotteryItemArray.Count, choice.GetComponentsInChildren<CSItemObject>(false).Length);
                }
                break;
            case "SignIn":
                // Setting the count to 3 before the click makes the later 4 prove that opening the
                // screen signed in exactly once.
                data.m_AccSignIn = 3;
                Engine.Click(CSInterfaceLobby.s_instance, "SIGNIN_REWARD/Button");
                Engine.Frames(30);
                Assert.Equal(4, data.m_AccSignIn);
                Assert.NotEmpty(Shown<CSInterfaceSignInReward>());
                break;
            case "Mail":
                // The mail gets no items, and its expiry is the current time plus 86400 * 7 =
                // 604800.
                data.AddMail(901, "Gift", "For you", "GM", data.GetNowTime(), new System.Collections.Generic.List<CSRespondData.MailItemData>(), data.GetNowTime() + 86400 * 7, 0, 0);
                Engine.Click(CSInterfaceLobby.s_instance, "MAIL/Button");
                Engine.Frames(30);
                // Single with ID 901 picks the added mail out from any mail the offline login
                // already holds.
                Assert.Contains("Gift", Labels(Shown<CSInterfaceMailboxItem>().Single(item => item.m_MailData.m_ID == 901)));
                break;
            case "Friend":
                // Friend data is fetched before the screen opens, and the assertions below compare
                // against whatever data this leaves.
                data.GetFriendDataFromServer(null);
                Engine.Click(CSInterfaceLobby.s_instance, "FRIEND/Button");
                Engine.Frames(30);
                Assert.Equal(data.GetFriendCount(), Shown<CSInterfaceFriendItem>().Length);
                // The check runs over all items, so it does not depend on which item shows the
                // first dictionary entry.
                Assert.Contains(Shown<CSInterfaceFriendItem>(), item => Labels(item).Contains(data.GetFriendData().Values.First().m_Name));
                // a friend's portrait offers her view button, which shows her information; its close button hides it
                CSInterfaceFriendItem friend = Shown<CSInterfaceFriendItem>()[0];
                // The portrait is clicked first so that the view and delete buttons are offered
                // before BtnView is clicked.
                Engine.Click(friend, "Icon");
                Engine.Click(friend, "ViewAndDel/BtnView");
                CSInterfaceFriend_Info info = Shown<CSInterfaceFriend_Info>().Single();
                Assert.Equal(friend.m_Data.m_Name, info.transform.Find("Name").GetComponent<UILabel>().text);
                Engine.Click(info, "BtnClose");
                // The wait allows the info panel to take frames to hide after its close button is
                // clicked.
                Engine.Until(() => Shown<CSInterfaceFriend_Info>().Length == 0);
                break;
            case "Activity":
                // The lobby's activity banner shows the first running activity; a click on it opens the activity screen.
                Engine.Click(CSInterfaceLobby.s_instance, "Activity/Item1");
                Engine.Frames(30);
                CSInterfaceActivity activity = Shown<CSInterfaceActivity>().Single();
                // Equal compares against the first activity whose open state is Doing, which is
                // the one the banner opened.
                Assert.Equal(data.GetActivityData().First(a => a.GetOpenState() == CSActivityData.OpenState.Doing), activity.m_NowActivityData);
                Assert.Contains(activity.m_NowActivityData.m_Title, Labels(activity));
                // One item is shown for every activity, whether it is running or not.
                Assert.Equal(data.GetActivityData().Count, Shown<CSInterfaceActivityItem>().Length);
                break;
            case "AP":
                // Without this tutorial step ended, the AP plus button would not open the purchase
                // message.
                CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI);     // the top bar's buttons open after the AI fight
                Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/AP/Plus");
                // The purchase message must show the BuyAP cost exactly as its integer text.
                Assert.Equal(CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true).m_Cost.ToString(), CSMessageChooseAP.s_instance.m_BuyCost.text);
                Assert.True(CSMessageChooseAP.s_instance.gameObject.activeInHierarchy);
                break;
        }
    }

    /// <summary>
    /// FindObjectsInactive.Exclude returns only active objects, and the result is unsorted, so
    /// callers index it only when a single entry or any entry will do.
    /// </summary>
    static T[] Shown<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
    }

    static string[] Labels(Component root)
    {
        // Passing true includes labels on inactive children, so text that is hidden still counts.
        return root.GetComponentsInChildren<UILabel>(true).Select(label => label.text).ToArray();
    }
}
