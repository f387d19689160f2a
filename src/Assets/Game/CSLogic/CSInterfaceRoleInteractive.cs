/*
 * Drives a character-viewing screen with pan, rotate and zoom controls, body and face actions,
 * background photo pickers and a screenshot effect. Start hides the photo UI, swaps the player
 * animator and loads a chapter background asynchronously, and LoadFinish then shows the camera
 * rig. When m_FunctionOn is set, Update runs the control chosen by m_OperationStep, moves the
 * camera toward m_CameraTarget (which pan and zoom edit), watches animator tags and steps the
 * screenshot effect. Picker results arrive through four events that are subscribed in OnEnable and
 * removed in OnDisable. OnGUI draws direction hints for the current control.
 */
using UnityEngine;
using System.Collections;
using System;


public class CSInterfaceRoleInteractive : MonoBehaviour
{
    [SerializeField]
    private bool m_FunctionOn = false;
    [SerializeField]
    private UITexture m_Backgorund = null;
    [SerializeField]
    private GameObject m_CameraController = null;
    [SerializeField]
    private UITexture m_Render = null;
    [SerializeField]
    private UISprite m_Screenshot = null;
    [SerializeField]
    private GameObject m_HideScreenshot = null;
    [SerializeField]
    private GameObject m_ShowScreenshot = null;
    [SerializeField]
    private GameObject m_UIAttachLeft = null;
    [SerializeField]
    private GameObject m_UIAttachRight = null;
    [SerializeField]
    private GameObject[] m_OperationList = null;

    // 角色動作
    private Animator m_Animator = null;
    /// <summary>
    /// Local position the camera controller moves toward in Update. Panning changes x and y,
    /// zooming changes z (clamped to 0..15000), and ClickResetOperation zeroes either x and y or z.
    /// </summary>
    private Vector3 m_CameraTarget = Vector3.zero;
    [SerializeField]
    private Texture m_OperationTexture = null;
    /// <summary>
    /// Indexes m_OperationList and selects the control in Update and OnGUI: 0 pans, 1 rotates and 2
    /// zooms. ClickOperation cycles it.
    /// </summary>
    private int m_OperationStep = 0;
    /// <summary>
    /// Set by ActionBody and cleared once the animator reaches the state tagged with
    /// m_AnimatorIndex. While it is false, the idle state tagged "0" reapplies the wink face.
    /// </summary>
    private bool m_Actioning = false;
    private int m_AnimatorIndex = 0;
    private Vector2 m_AnchorTexture = Vector2.zero;
    /// <summary>
    /// Last pointer position, used as a drag origin. GetInputPosition also returns it when there
    /// are no touches, so every delta comes from touch 0.
    /// </summary>
    private Vector3 m_InputPoition = Vector3.zero;
    /// <summary>
    /// Finger distance from the previous two-touch frame, which ZoomCharacter compares against.
    /// </summary>
    private float m_InputDirection = 0.0f;

    public bool m_ScreenShoting = false;
    public int m_ScreenshotStep = 0;
    public float m_ScreenshotTimer = 0.0f;
    public string textField;

    void OnEnable()
    {
        // OnDisable removes these same four handlers, so a disabled object stops receiving picker
        // results.
        EtceteraAndroidManager.albumChooserSucceededEvent += LoadSucceed;
        EtceteraAndroidManager.albumChooserCancelledEvent += LoadCancel;
        EtceteraAndroidManager.photoChooserSucceededEvent += LoadSucceed;
        EtceteraAndroidManager.photoChooserCancelledEvent += LoadCancel;
    }

    void OnDisable()
    {
        EtceteraAndroidManager.albumChooserSucceededEvent -= LoadSucceed;
        EtceteraAndroidManager.albumChooserCancelledEvent -= LoadCancel;
        EtceteraAndroidManager.photoChooserSucceededEvent -= LoadSucceed;
        EtceteraAndroidManager.photoChooserCancelledEvent -= LoadCancel;
    }

    // Use this for initialization
    void Start()
    {
        // UI表示
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.NULL);

        // 照片貼圖
        m_CameraController.SetActive(false);
        // Both screenshot objects start hidden. StartScreenshot and EffectScreenshot show them
        // later.
        m_Screenshot.gameObject.SetActive(false);
        m_ShowScreenshot.gameObject.SetActive(false);

        // 角色動作
        m_Animator = CSCharManager.instance.ChangePlayerAnimatorController(2, ROLE_TYPE.PLAYER);

        // 背景
        {
            // The background index is m_Chapter / 2 with integer division, formatted as two
            // digits. For example, chapter 5 gives "UI00_Scene_bg02". If chapterInfo is null,
            // nothing loads, so LoadFinish never runs and the camera controller stays inactive.
            var openSection = CSDataCenter.s_instance.GetOpenSection(CSDataCenter.m_PKHallRoad.ChapterLevel_General);
            var chapterInfo = CSDatabase.instance.GetChapterInfoById(openSection);
            if (chapterInfo != null)
            {
                var index2 = chapterInfo.m_Chapter / 2;
                CSLoadingTexture.LoadAndInstanceByAsync("UI00_Scene_bg" + index2.ToString("00"), "Texture/Map", true, LoadFinish);
            }

            // Only the panel for the current step is shown, which is step 0 at start.
            for (int i = 0; i < m_OperationList.Length; i++)
            {
                m_OperationList[i].SetActive(m_OperationStep == i);
            }
        }
    }

    private void LoadFinish(Texture2D texture)
    {
        m_Backgorund.mainTexture = texture;

        // The camera controller is enabled only after the background texture has arrived.
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
        m_CameraController.SetActive(true);
    }

    void Update()
    {
        // With m_FunctionOn off, input, camera movement, animation checks and the screenshot
        // effect all stay idle.
        if (!m_FunctionOn) { return; }

        switch (m_OperationStep)
        {
            case 0: TransformCharacter(); break;
            case 1: RotateCharacter(); break;
            case 2: ZoomCharacter(); break;
        }

        // 角色動作
        if (m_Actioning)
        {
            // Each action state is tagged with its number. Once that state is current, "inChange"
            // is cleared so the transition does not fire again.
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorIndex.ToString()))
            {
                m_Animator.SetBool("inChange", false);
                m_Actioning = false;
            }
        }
        else
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("0"))
            {
                ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal_wink);
            }
        }

        // 攝影機移動
        if (m_CameraController.transform.localPosition != m_CameraTarget)
        {
            // The step is 100000 units per second, about 1667 per frame at 60 fps, so most moves
            // finish within a frame or two.
            m_CameraController.transform.localPosition = Vector3.MoveTowards(m_CameraController.transform.localPosition, m_CameraTarget, 100000 * Time.deltaTime);
        }

        // 拍照效果
        if (m_ScreenShoting) { EffectScreenshot(); }
        else
        {
            // If a rendered texture is left while no effect is running, FinishScreenshot restores
            // the normal UI state.
            if (m_Render.mainTexture != null) { FinishScreenshot(); }
        }
    }

    void ClickClose()
    {
        m_CameraController.gameObject.SetActive(false);
        CSInterfaceBasicInfo.s_instance.OnReturnClick();
    }

    private void ClickOperation()
    {
        m_OperationList[m_OperationStep].SetActive(false);
        // The modulo wraps the step. With three panels, step 2 becomes 0.
        m_OperationStep = (m_OperationStep + 1) % m_OperationList.Length;
        m_OperationList[m_OperationStep].SetActive(true);
    }

    private void ClickResetOperation()
    {
        switch (m_OperationStep)
        {
            // Step 0 resets pan but keeps zoom, step 1 resets the player transform, and step 2
            // resets zoom but keeps pan.
            case 0: m_CameraTarget = new Vector3(0, 0, m_CameraTarget.z); break;
            case 1: CSCharManager.instance.SetInitTransform(true); break;
            case 2: m_CameraTarget = new Vector3(m_CameraTarget.x, m_CameraTarget.y, 0); break;
        }
    }

    private void ClickAction_Affection()
    {
        // Each action pairs an animator "state" number, which Update also awaits as a tag, with a
        // face state.
        ActionBody(19);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
    }

    private void ClickAction_Cry()
    {
        ActionBody(20);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal);
    }

    private void ClickAction_Happy()
    {
        ActionBody(21);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
    }

    private void ClickAction_Jump()
    {
        ActionBody(22);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
    }

    private void ClickAction_Like()
    {
        ActionBody(23);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
    }

    private void ClickAction_Please()
    {
        ActionBody(24);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.HP20);
    }

    private void ClickAction_Shy()
    {
        ActionBody(25);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.HP20);
    }

    private void ClickAction_Thanks()
    {
        ActionBody(26);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal_wink);
    }

    private void ClickAction_Yeah()
    {
        ActionBody(27);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal_talk);
    }

    private void ClickAction_Slap()
    {
        ActionBody(28);
        ActionExpression(CSFaceManager.ANIMATIONSTATE.Angry);
    }

    private void ActionExpression(CSFaceManager.ANIMATIONSTATE state)
    {
        CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState((int)state);
    }

    private void ActionBody(int state)
    {
        // m_AnimatorIndex must be set along with the parameters, because Update compares it
        // against the current state's tag.
        m_Actioning = true;
        m_AnimatorIndex = state;
        m_Animator.SetInteger("state", state);
        m_Animator.SetBool("inChange", true);
    }


    private void ClickFromAlbum()
    {
        m_ShowScreenshot.SetActive(true);
        m_HideScreenshot.SetActive(false);
        Debug.Log("ClickFromAlbum_show::" + m_ShowScreenshot.active + "_hide::" + m_HideScreenshot.active);
        // StartFromAlbum waits 0.1 s after the panels switch before opening the album picker. The
        // result returns through LoadSucceed or LoadCancel.
        StartCoroutine("StartFromAlbum");
    }

    private IEnumerator StartFromAlbum()
    {
        yield return new WaitForSeconds(0.1f);
        EtceteraAndroid.promptForPictureFromAlbum("albumImage.jpg");
    }

    private void ClickTakePicture()
    {
        m_ShowScreenshot.SetActive(true);
        m_HideScreenshot.SetActive(false);
        Debug.Log("ClickTakePicture_show::" + m_ShowScreenshot.active + "_hide::" + m_HideScreenshot.active);
        StartCoroutine("StartTakePicture");
    }

    private IEnumerator StartTakePicture()
    {
        yield return new WaitForSeconds(0.1f);
        EtceteraAndroid.promptToTakePhoto("photo.jpg");
    }

    private void ClickScreenshot()
    {
        // Touch on CSRoleInteractive stays disabled until FinishScreenshot sets it back.
        CSRoleInteractive.s_CanTuoch = false;
        m_ShowScreenshot.SetActive(true);
        m_HideScreenshot.SetActive(false);
        StartCoroutine("StartScreenshot");
    }

    private IEnumerator StartScreenshot()
    {
        // ReadPixels must run after the frame has finished rendering, or it would capture a partly
        // drawn buffer.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        texture.Apply(false, false);
        m_Render.mainTexture = texture;
        // Setting this flag with the step at 0 makes Update start EffectScreenshot on the next
        // frame.
        m_ScreenShoting = true;
        m_ScreenshotStep = 0;
        string DirPath = Application.persistentDataPath + "/";
        // The timestamp format gives 12 digits, for example boxingangel_ plus yyMMddHHmmss plus
        // .jpg. The bytes written are the EncodeToPNG output.
        string Filename = "boxingangel_" + DateTime.Now.ToString("yyMMddHHmmss") + ".jpg";
        byte[] bytes = texture.EncodeToPNG();
        System.IO.File.WriteAllBytes(DirPath + Filename, bytes);
        Debug.Log(DirPath + Filename);
    }

    private void EffectScreenshot()
    {
        switch (m_ScreenshotStep)
        {
            // Step 0 hides the rendered shot and the camera rig and shows the flash sprite.
            case 0:
                m_Render.gameObject.SetActive(false);
                m_Screenshot.gameObject.SetActive(true);
                m_CameraController.SetActive(false);
                m_ScreenshotStep = 1;
                break;

            case 1:
                var destColor = new Color(1, 1, 1, 0.2f);
                // Unity's Color comparison is approximate, so the Lerp ends. At 60 fps the factor
                // is about 0.83 per frame, so alpha reaches 0.2 in a few frames.
                if (m_Screenshot.color != destColor)
                {
                    m_Screenshot.color = Color.Lerp(m_Screenshot.color, destColor, Time.deltaTime * 50);
                }
                else
                {
                    m_Screenshot.color = destColor;
                    m_Render.gameObject.SetActive(true);
                    m_ScreenshotStep = 2;
                }
                break;

            case 2:
                var targetScale = Vector3.one * 0.75f;
                var targetColor = Color.white;
                var moveDistance = Time.deltaTime * 7;
                // Vector3.MoveTowards lands exactly on its target. From scale 1, the shrink to
                // 0.75 at 7 units per second takes about 0.036 s, and the color lerps with the
                // same factor.
                if (m_Screenshot.transform.localScale != targetScale)
                {
                    m_Screenshot.color = Color.Lerp(m_Screenshot.color, targetColor, moveDistance);
                    m_Screenshot.transform.localScale = Vector3.MoveTowards(m_Screenshot.transform.localScale, targetScale, moveDistance);
                }
                else
                {
                    m_Screenshot.color = targetColor;
                    m_ScreenshotStep = 3;
                    // The shot is held at full color for half a second before step 3 restores the
                    // UI.
                    m_ScreenshotTimer = 0.5f;
                }
                break;

            case 3:
                if (m_ScreenshotTimer > 0.0f)
                {
                    m_ScreenshotTimer -= Time.deltaTime;
                }
                else
                {
                    m_CameraController.SetActive(true);
                    m_HideScreenshot.SetActive(true);
                    m_ScreenshotStep = 4;
                }
                break;

            default:
                // Step 4 shrinks the sprite to 0.5 and fades it toward alpha 0. Only the scale
                // decides when it ends, and FinishScreenshot then resets the color anyway.
                var endScale = Vector3.one * 0.5f;
                var endColor = new Color(1, 1, 1, 0);
                moveDistance = Time.deltaTime * 10;
                if (m_Screenshot.transform.localScale != endScale)
                {
                    m_Screenshot.color = Color.Lerp(m_Screenshot.color, endColor, moveDistance);
                    m_Screenshot.transform.localScale = Vector3.MoveTowards(m_Screenshot.transform.localScale, endScale, moveDistance);
                }
                else { FinishScreenshot(); }
                break;
        }
    }

    /// <summary>
    /// Resets the sprite to scale one and white so the next shot starts from the same state, and
    /// turns touch back on.
    /// </summary>
    private void FinishScreenshot()
    {
        m_ScreenShoting = false;
        m_Render.mainTexture = null;
        m_ScreenshotStep = 0;

        m_CameraController.SetActive(true);
        m_HideScreenshot.SetActive(true);
        m_Screenshot.gameObject.SetActive(false);
        m_Screenshot.transform.localScale = Vector3.one;
        m_Screenshot.color = Color.white;

        m_ShowScreenshot.SetActive(false);
        CSRoleInteractive.s_CanTuoch = true;
    }

    private void LoadSucceed(string imagePath)
    {
        m_ShowScreenshot.SetActive(false);
        m_HideScreenshot.SetActive(true);

        EtceteraAndroid.scaleImageAtPath(imagePath, 1f);
        // The picked image goes onto the background's material texture, while LoadFinish sets
        // mainTexture instead.
        m_Backgorund.material.mainTexture = EtceteraAndroid.textureFromFileAtPath(imagePath);
    }

    private void LoadCancel()
    {
        m_ShowScreenshot.SetActive(false);
        m_HideScreenshot.SetActive(true);
    }

    private void TransformCharacter()
    {
        // Panning happens only while UICamera.touchCount is zero.
        if (UICamera.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0)) { m_InputPoition = GetInputPosition(); }
            else if (Input.GetMouseButton(0))
            {
                // Both pointer positions are projected onto the plane at the player's z. Using old
                // minus new moves the camera opposite to the drag.
                var up = GetRayTargetPosition(m_InputPoition);
                var down = GetRayTargetPosition(GetInputPosition());

                var delta = up - down;
                m_CameraTarget += transform.InverseTransformPoint(delta);

                m_InputPoition = GetInputPosition();
            }
        }
    }

    /// <summary>
    /// Finds where a screen ray meets the plane z = player z. For example, with the origin at z
    /// -10, the plane at 0 and direction z 1, p = 10 and the point is origin + 10 * direction.
    /// </summary>
    private Vector3 GetRayTargetPosition(Vector3 inputPosition)
    {
        Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay(inputPosition);
        Debug.DrawRay(ray.origin, ray.direction * 10);

        // GetPoint(1) - GetPoint(0) is the ray's normalized direction.
        Vector3 direction = ray.GetPoint(1) - ray.GetPoint(0);
        var z = CSCharManager.instance.m_Player.transform.position.z;
        float p = (z - ray.origin.z) / direction.z;
        var x = ray.origin.x + (p * direction.x);
        var y = ray.origin.y + (p * direction.y);

        return new Vector3(x, y, z);
    }

    private void RotateCharacter()
    {
        if (UICamera.touchCount != 0) { return; }

        if (Input.GetMouseButtonDown(0)) { m_InputPoition = GetInputPosition(); }
        else if (Input.GetMouseButton(0))
        {
            // The drag length includes vertical motion, and its sign follows the x direction. For
            // example, a 40-pixel drag to the right turns the player by -20 degrees.
            float distance = Vector3.Distance(m_InputPoition, GetInputPosition());
            if (m_InputPoition.x - GetInputPosition().x < 0) { distance *= -1; }
            CSCharManager.instance.m_Player.transform.Rotate(0, distance * 0.5f, 0);
            m_InputPoition = GetInputPosition();
        }
    }

    private void ZoomCharacter()
    {
        if (Input.touchCount > 1)
        {
            float distance = Vector3.Distance(GetInputPosition(), Input.GetTouch(1).position);
            // The step grows with zoom depth. At z 0 it is 25, and at z 1200 it is 25 * (ceil(2.4)
            // + 1) = 100.
            float move = 25 * (Mathf.Ceil(m_CameraTarget.z / 500) + 1);
            // Fingers closing below 99% of the last distance increase z, and spreading beyond 101%
            // decreases it. Changes within that band are ignored.
            if (m_InputDirection * 0.99f > distance) { m_CameraTarget += new Vector3(0, 0, move); }
            else if (m_InputDirection * 1.01f < distance) { m_CameraTarget += new Vector3(0, 0, move * -1); }
            // The distance is stored every two-touch frame. On a fresh pinch with a stored 0, the
            // first frame counts as spreading and lowers z by one step.
            m_InputDirection = Vector3.Distance(GetInputPosition(), Input.GetTouch(1).position);
        }

        // The clamp runs every frame of step 2, even without a pinch.
        if (m_CameraTarget.z < 0) { m_CameraTarget = new Vector3(m_CameraTarget.x, m_CameraTarget.y, 0); }
        if (m_CameraTarget.z > 15000) { m_CameraTarget = new Vector3(m_CameraTarget.x, m_CameraTarget.y, 15000); }
    }

    private void OnGUI()
    {
        // Hints are hidden while the screenshot or picker overlay has the hide panel off.
        if (m_FunctionOn && m_HideScreenshot.activeSelf)
        {
            // The arrow is 5% of the screen width, with height at 3/4 of that. For example, a
            // 1280-pixel-wide screen gives 64x48.
            var width = Screen.width * 0.05f;
            var height = width * 0.75f;
            switch (m_OperationStep)
            {
                case 0:
                    // Step 0 draws arrows at top center and bottom center, the bottom one rotated
                    // 180 degrees about its center. GUI.matrix is restored after each rotation so
                    // it does not leak into later draws.
                    GUI.DrawTexture(new Rect((Screen.width - width) * 0.5f, 0, width, height), m_OperationTexture);
                    var matrixBackup = GUI.matrix;
                    m_AnchorTexture = new Vector2((Screen.width - width) * 0.5f, Screen.height - height);
                    GUIUtility.RotateAroundPivot(180, m_AnchorTexture + new Vector2(width * 0.5f, height * 0.5f));
                    GUI.DrawTexture(new Rect(m_AnchorTexture.x, m_AnchorTexture.y, width, height), m_OperationTexture);
                    GUI.matrix = matrixBackup;
                    break;
            }
            if (m_OperationStep != 2)
            {
                var matrixBackup = GUI.matrix;
                // Steps 0 and 1 also draw side arrows: the left one starts at 8% of the width
                // rotated 270 degrees, and the right one ends at 92% rotated 90 degrees.
                m_AnchorTexture = new Vector2(Screen.width * 0.08f, (Screen.height - height) * 0.5f);
                GUIUtility.RotateAroundPivot(270, m_AnchorTexture + new Vector2(width * 0.5f, height * 0.5f));
                GUI.DrawTexture(new Rect(m_AnchorTexture.x, m_AnchorTexture.y, width, height), m_OperationTexture);
                GUI.matrix = matrixBackup;
                var matrixBackup2 = GUI.matrix;
                m_AnchorTexture = new Vector2(Screen.width * (0.92f) - width, (Screen.height - height) * 0.5f);
                GUIUtility.RotateAroundPivot(90, m_AnchorTexture + new Vector2(width * 0.5f, height * 0.5f));
                GUI.DrawTexture(new Rect(m_AnchorTexture.x, m_AnchorTexture.y, width, height), m_OperationTexture);
                GUI.matrix = matrixBackup2;
            }
        }
    }

    private Vector3 GetInputPosition()
    {
        // With no touches this returns the stored position, so mouse movement alone produces no
        // delta.
        if (Input.touchCount > 0) { return Input.GetTouch(0).position; }
        else { return m_InputPoition; }
    }
}
