using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PresentationTests
{
    // The player's punch that takes the opponent's blood under the break share breaks her suit (sexy system on):
    // the HUD's break mode shows, the exploder's finished callback puts her broken (_B) suit on, and the break show ends after a second.
    [Fact]
    public void PunchUnderTheBreakShareSwapsInTheOpponentsBrokenSuit()
    {
        FightTests.StartRound();
        PlayerPrefs.SetInt("sexysystem", 1);
        // The download's suit rule "1": broken suits are the suit's model with "_B".
        CSDataCenter.s_instance.m_BrokenAutoName = true;
        CSDataCenter.s_instance.m_BrokenMoldeHP = 0.4f;
        // The player's suit: her role's default bikini, as CSCharManager.CreatePlayerBody fills it.
        CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].EquipInUseDefault_IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn, "1100001");
        // The "Game" scene's exploder: it loads the suits to break at its start.
        GameObject scene = GameObject.Find("GameManager");
        GameObject holder = new GameObject("ExploderAll");
        holder.transform.parent = scene.transform;
        CSExploderAllObjects exploder = holder.AddComponent<CSExploderAllObjects>();
        exploder.ExploderObjectInstance = new GameObject("Exploder").AddComponent<Exploder.ExploderObject>();
        exploder.ExploderObjectInstance.transform.parent = holder.transform;
        Engine.Frames(1);
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        CSPartAvatarChar avatar = CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_CSPartAvatarChar;
        string suit = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[1]).m_model;
        enemy.m_RoleData.Blood = enemy.m_RoleData.m_BloodLimit * 0.4f + 1f;

        CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
        player.gameObject.SendMessage("OnHit", "FX_Hit_01,1,1", SendMessageOptions.DontRequireReceiver);
        Assert.True(CSGameManager.s_IsBrokenModel);
        Assert.True(CSInterfaceGame.s_Instance.transform.Find("ModeBroken/BGPlayer").gameObject.activeSelf);
        Assert.Equal(suit, avatar.GetChangeObject()[PART.BIKINI]);

        Engine.Frames(6);
        Assert.Equal(suit + "_B", avatar.GetChangeObject()[PART.BIKINI]);
        Engine.Frames(60);
        Assert.False(CSGameManager.s_IsBrokenModel);
        Assert.False(CSInterfaceGame.s_Instance.transform.Find("ModeBroken").gameObject.activeSelf);
    }

    // The HUD's first-person button (BAPovCamera's copy of Pause) turns the mode on: the game's battle camera gives way to
    // the eye-level camera at the player's eyes; a second click gives the view back. The choice is kept in PlayerPrefs.
    [Fact]
    public void HudButtonSwitchesToTheFirstPersonCameraAndBack()
    {
        FightTests.StartRound();
        // The "Game" scene's camera rig: the state (its animator on the battle view) and the scene camera, which the HUD's start shows.
        GameObject rig = new GameObject("CameraState");
        rig.SetActive(false);
        CSCameraState state = rig.AddComponent<CSCameraState>();
        state.m_Animator = rig.AddComponent<Animator>();
        GameObject sceneCamera = new GameObject("SceneCamera");
        sceneCamera.transform.parent = rig.transform;
        state.m_SelfCamera = sceneCamera.AddComponent<Camera>();
        rig.SetActive(true);
        Engine.Frames(1);
        state.SetSceneCameraEnable = true;
        state.CameraAnimatorState = BAPovCamera.BattleState;
        Camera pov = sceneCamera.transform.Find("BAPovCamera").GetComponent<Camera>();
        GameObject button = CSInterfaceGame.s_Instance.transform.Find("Main/Anchor_TopRight/Btn_Pov").gameObject;

        button.SendMessage("OnClick");
        Engine.Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt(BAPovCamera.PrefKey));
        Assert.Equal("ZOOMout", button.GetComponent<UISprite>().spriteName);
        Assert.False(state.m_SelfCamera.enabled);
        Assert.True(pov.enabled);

        button.SendMessage("OnClick");
        Engine.Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt(BAPovCamera.PrefKey));
        Assert.True(state.m_SelfCamera.enabled);
        Assert.False(pov.enabled);
    }
}
