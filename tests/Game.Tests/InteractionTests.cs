using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InteractionTests
{
    // The role-interaction screen opened with the lobby's button: an action animates the boxer, touching her brings
    // her reaction from role_interactive_info, and the photo prompt the device cancels gives the screen back.
    [Fact]
    public void BoxerActsReactsToTouchAndTheCancelledPhotoGivesTheScreenBack()
    {
        OfflineGame.Login();
        Engine.Frames(30);
        Engine.Click(CSInterfaceLobby.s_instance, "ROLE_INTERACTIVE/Button");
        Engine.Frames(30);
        CSInterfaceRoleInteractive screen = Object.FindObjectOfType<CSInterfaceRoleInteractive>();
        Animator boxer = CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_BodyAnimator;

        screen.gameObject.SendMessage("ClickAction_Happy");
        Assert.Equal(21, boxer.GetInteger("state"));

        // what a touch on her chest calls
        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, (int)Touch_RoleType.TOUCH_BREAST, CSRoleInteractiveLoc.Lobby);
        CSDatabase.CSRoleInteractive touch = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.TouchRole, (int)Touch_RoleType.TOUCH_BREAST, 1)[0];
        Assert.Contains(touch.m_TalkData[CSDataCenter.m_PKRoleInfo.RoleID], screen.transform.Find("Role/Dialog/Text").GetComponent<UILabel>().text);
        Assert.Equal(touch.m_Animation[CSDataCenter.m_PKRoleInfo.RoleID], boxer.GetInteger("state"));

        screen.gameObject.SendMessage("ClickTakePicture");
        Assert.False(screen.transform.Find("Hide").gameObject.activeSelf);
        Engine.Frames(10);
        Assert.True(screen.transform.Find("Hide").gameObject.activeSelf);
        Assert.False(screen.transform.Find("Show").gameObject.activeSelf);
    }
}
