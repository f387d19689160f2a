using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InteractionTests
{
    // The role-interaction screen opened with the lobby's button: an action animates the boxer, touching her brings
    // her reaction from role_interactive_info, the camera operation goes from moving the camera (a drag moves it, reset
    // brings it back) to turning her (a drag turns her, reset turns her back) and round again, a screenshot is saved as
    // a picture, the camera and album prompts the device cancels give the screen back, and Close returns to the lobby.
    [Fact]
    public void BoxerActsReactsToTouchAndIsPhotographed()
    {
        OfflineGame.Login();
        Engine.Click(CSInterfaceLobby.s_instance, "ROLE_INTERACTIVE/Button");
        Engine.Frames(30);
        CSInterfaceRoleInteractive screen = Object.FindObjectOfType<CSInterfaceRoleInteractive>();
        GameObject hide = screen.transform.Find("Hide").gameObject;
        GameObject show = screen.transform.Find("Show").gameObject;
        Animator boxer = CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_BodyAnimator;

        Engine.Click(screen, "Hide/Actions/Happy");
        Assert.Equal(21, boxer.GetInteger("state"));

        // what a touch on her chest calls (the touch itself is a ray on her body, which has no physics here)
        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, (int)Touch_RoleType.TOUCH_BREAST, CSRoleInteractiveLoc.Lobby);
        CSDatabase.CSRoleInteractive touch = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.TouchRole, (int)Touch_RoleType.TOUCH_BREAST, 1)[0];
        Assert.Contains(touch.m_TalkData[CSDataCenter.m_PKRoleInfo.RoleID], screen.transform.Find("Role/Dialog/Text").GetComponent<UILabel>().text);
        Assert.Equal(touch.m_Animation[CSDataCenter.m_PKRoleInfo.RoleID], boxer.GetInteger("state"));

        Transform camera = screen.transform.Find("CameraController");
        Drag();
        Assert.True(camera.localPosition.x > 0);        // the camera goes against the finger, the boxer with it
        Engine.Click(screen, "Hide/ResetOperation");
        Engine.Frames(1);
        Assert.Equal(Vector3.zero, camera.localPosition);

        Transform body = CSCharManager.instance.m_Player.transform;
        Quaternion facing = body.rotation;
        Engine.Click(screen, "Hide/Operation");
        Assert.True(screen.transform.Find("Hide/Operation/Rotate").gameObject.activeSelf);
        Assert.False(screen.transform.Find("Hide/Operation/Move").gameObject.activeSelf);
        Drag();
        Assert.NotEqual(facing, body.rotation);
        Engine.Click(screen, "Hide/ResetOperation");
        Assert.Equal(facing, body.rotation);
        Engine.Click(screen, "Hide/Operation");
        Engine.Click(screen, "Hide/Operation");
        Assert.True(screen.transform.Find("Hide/Operation/Move").gameObject.activeSelf);

        Engine.Click(screen, "Hide/Screenshot");
        Assert.False(hide.activeSelf);
        Engine.Until(() => hide.activeSelf && !show.activeSelf);
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "boxingangel_*.jpg"));

        foreach (string prompt in new[] { "Hide/TakePicture", "Hide/FromAlbum" })
        {
            Engine.Click(screen, prompt);
            Assert.False(hide.activeSelf);
            Engine.Frames(10);
            Assert.True(hide.activeSelf);
            Assert.False(show.activeSelf);
        }

        Engine.Click(screen, "Hide/Close");
        Engine.Until(() => CSInterfaceLobby.s_instance != null && Object.FindObjectOfType<CSInterfaceRoleInteractive>() == null);
    }

    // A finger drawn to the right across the screen.
    static void Drag()
    {
        Host.Touch(new Vector2(100, 300));
        Engine.Frames(1);
        Host.Touch(new Vector2(300, 300));
        Engine.Frames(1);
        Host.Touch();
        Engine.Frames(1);
    }
}
