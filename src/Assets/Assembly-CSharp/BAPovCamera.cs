using UnityEngine;

// First-person mode for the battle. The game's own battle camera is kept untouched and,
// during a battle, replaced by a copy with the same lens that sits at eye level of one
// fighter facing the opponent. Runs late in each frame, after the game's own camera.
//
// Outside the battle this component is present but dormant:
// WantPov() requires the Camera_Battle02 state and two active character controls.
[DefaultExecutionOrder(2000)]
public class BAPovCamera : MonoBehaviour
{
    public const string PrefKey = "BAPovMode";

    public const string BattleState = "Camera_Battle02";

    public static BAPovCamera s_instance;

    // Extra eye height.
    public float m_Up = 0f;

    // Tuning. m_Fov is the POV camera's own field of view; the rig zoom still
    // contributes its relative change, clamped.
    public float m_Fov = 50f;
    public float m_Near = 0.04f;
    public float m_Forward = 0.08f;
    public float m_AimDown = 0.03f;
    public float m_PosLambda = 18f;
    public float m_RotLambda = 9f;
    public float m_MaxPitch = 40f;
    public float m_ShakeScale = 0.4f;

    CSCameraState m_state;
    Camera m_gameCam;
    Camera m_cam;
    bool m_applied;
    bool m_hasPose;
    Vector3 m_pos;
    Quaternion m_rot;
    float m_baseFov = 15f;

    // Point of view: the eye dummies, else the head bone, else the face center.
    Transform m_eyeL, m_eyeR, m_head, m_face, m_owner;

    // The opponent, aimed at.
    Transform m_tEyeL, m_tEyeR, m_tHead, m_tFace, m_tOwner;

    public static bool Enabled
    {
        get { return PlayerPrefs.GetInt(PrefKey, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(PrefKey, value ? 1 : 0);
            PlayerPrefs.Save();
            RefreshHudButton();
            RefreshSettings();
            Debug.Log("[BAPov] POV mode " + (value ? "ON" : "OFF"));
        }
    }

    public void Toggle()
    {
        Enabled = !Enabled;
    }

    public static void ToggleStatic()
    {
        Enabled = !Enabled;
    }

    // Called once the battle camera exists: add ours.
    public static void Attach(CSCameraState state)
    {
        try
        {
            if (state == null || state.m_SelfCamera == null) return;
            GameObject go = state.m_SelfCamera.gameObject;
            if (go.GetComponent<BAPovCamera>() != null) return;
            go.AddComponent<BAPovCamera>().Init(state);
        }
        catch (System.Exception e)
        {
            Debug.Log("[BAPov] Attach: " + e);
        }
    }

    void Init(CSCameraState state)
    {
        s_instance = this;
        m_state = state;
        m_gameCam = state.m_SelfCamera;
        m_baseFov = m_gameCam.fieldOfView > 1f ? m_gameCam.fieldOfView : 15f;

        // The second rendering camera, a copy of the game's one, off until needed.
        GameObject go = new GameObject("BAPovCamera");
        go.transform.SetParent(m_gameCam.transform, false);
        go.layer = m_gameCam.gameObject.layer;
        try { go.tag = m_gameCam.gameObject.tag; } catch (System.Exception) { }
        m_cam = go.AddComponent<Camera>();
        m_cam.CopyFrom(m_gameCam);
        m_cam.targetTexture = null;
        m_cam.fieldOfView = m_Fov;
        m_cam.nearClipPlane = m_Near;
        m_cam.enabled = false;

        Debug.Log("[BAPov] camara POV lista (base FOV " + m_baseFov + ", mask " + m_gameCam.cullingMask + ")");
    }

    // True while a battle is running. Detection is by the camera state, the game state
    // and existing players.
    bool WantPov()
    {
        if (!Enabled || m_state == null || m_gameCam == null || m_cam == null) return false;
        if (m_state.m_RecordCameraName != BattleState) return false;
        if (CSGameManager.s_instance == null) return false;
        if (CSCharManager.instance == null) return false;
        switch (CSGameManager.s_GameState)
        {
            case GAMESTATE.GAMEING:
            case GAMESTATE.GAMEPAUSE:
                CSCharControl[] chars = CSCharManager.instance.m_CSCharControl;
                if (chars == null || chars.Length < 2 || chars[1] == null || chars[0] == null) return false;
                return chars[0].gameObject.activeInHierarchy && chars[1].gameObject.activeInHierarchy;
        }
        return false;
    }

    void LateUpdate()
    {
        try
        {
            if (!WantPov())
            {
                if (m_applied) Switch(false);
                return;
            }
            if (!m_applied) Switch(true);

            // Your eyes and the opponent's.
            Vector3 eye = EyePoint(CSCharManager.instance.m_CSCharControl[1],
                                   ref m_owner, ref m_eyeL, ref m_eyeR, ref m_head, ref m_face);
            Vector3 ty = EyePoint(CSCharManager.instance.m_CSCharControl[0],
                                  ref m_tOwner, ref m_tEyeL, ref m_tEyeR, ref m_tHead, ref m_tFace);
            ty.y -= m_AimDown;   // aimed slightly below the eyes

            Vector3 dir = ty - eye;
            dir.y = 0f;
            if (dir.sqrMagnitude < 0.0001f) dir = CSCharManager.instance.m_CSCharControl[1].transform.forward;
            dir.Normalize();

            // Nudge the eyes ahead (toward your opponent) rather than stepping into the mesh.
            Vector3 wantedPos = eye + dir * m_Forward + Vector3.up * m_Up;

            // Look at the opponent's head.
            Vector3 lookDir = ty - wantedPos;
            if (lookDir.sqrMagnitude < 0.0001f) lookDir = dir;
            Quaternion wantedRot = Quaternion.LookRotation(lookDir, Vector3.up);
            Vector3 e = wantedRot.eulerAngles;
            float pitch = e.x > 180f ? e.x - 360f : e.x;
            wantedRot = Quaternion.Euler(Mathf.Clamp(pitch, -m_MaxPitch, m_MaxPitch), e.y, 0f);

            // Frame-rate independent smoothing, reset each time the mode is applied.
            float dt = Time.deltaTime;
            if (!m_hasPose)
            {
                m_pos = wantedPos;
                m_rot = wantedRot;
                m_hasPose = true;
            }
            else if (dt > 0f)
            {
                m_pos = Vector3.Lerp(m_pos, wantedPos,
                                     1f - Mathf.Exp(-m_PosLambda * dt));
                m_rot = Quaternion.Slerp(m_rot, wantedRot,
                                         1f - Mathf.Exp(-m_RotLambda * dt));
            }
            Vector3 pos = m_pos;
            // The shake follows the game camera's shake, scaled down by m_ShakeScale.
            if (m_state.m_ShakeEnable && dt > 0f)
            {
                float s = m_state.m_ShakeValue * m_ShakeScale;
                pos += m_rot * new Vector3(Random.Range(-s, s), Random.Range(-s, s), 0f);
            }

            m_cam.transform.position = pos;
            m_cam.transform.rotation = m_rot;

            // Follow the game camera's zoom relatively, clamped.
            float zoom = m_baseFov > 0f ? m_gameCam.fieldOfView / m_baseFov : 1f;
            m_cam.fieldOfView = m_Fov * Mathf.Clamp(zoom, 0.5f, 1.3f);

            m_cam.nearClipPlane = m_Near;
        }
        catch (System.Exception e)
        {
            Debug.Log("[BAPov] LateUpdate: " + e);
            if (m_applied) Switch(false);
        }
    }

    void Switch(bool on)
    {
        m_applied = on;
        m_hasPose = false;
        if (m_gameCam != null) m_gameCam.enabled = !on;
        if (m_cam != null) m_cam.enabled = on;

        // The breast wave effect follows the camera that renders.
        if (CSCameraBreastWave.m_instance != null && m_gameCam != null && m_cam != null)
        {
            CSCameraBreastWave.m_instance.m_Camera = on ? m_cam : m_gameCam;
        }
    }

    void OnDisable()
    {
        if (m_applied) Switch(false);
    }

    void OnDestroy()
    {
        if (m_applied) Switch(false);
        if (s_instance == this) s_instance = null;
    }

    // Between the eyes; falls back to the head bone and the face center.
    static Vector3 EyePoint(CSCharControl ctrl,
                            ref Transform owner, ref Transform eyeL, ref Transform eyeR,
                            ref Transform head, ref Transform face)
    {
        Transform t = ctrl.transform;
        if (owner != t || (eyeL == null && head == null && face == null))
        {
            owner = t;
            eyeL = FindDeep(t, "Head_dummy_eyeL01");
            eyeR = FindDeep(t, "Head_dummy_eyeR01");

            // The HeadLook bone straight off the component (if there is one).
            head = null;
            if (ctrl.m_CSHeadLook != null && ctrl.m_CSHeadLook.m_boneHead != null)
                head = ctrl.m_CSHeadLook.m_boneHead;
            if (head == null) head = FindDeep(t, "Bip001 Head");

            face = FindDeep(t, "FlagFaceCenter");
        }
        if (eyeL != null && eyeR != null) return (eyeL.position + eyeR.position) * 0.5f;
        if (head != null)
        {
            // Bone without eyes: in front and above the skull.
            Vector3 f = t.forward;
            return head.position + Vector3.up * 0.09f + f * 0.06f;
        }
        if (face != null) return face.position;
        return t.position + Vector3.up * 1.25f;
    }

    static Transform FindDeep(Transform t, string name)
    {
        if (t == null) return null;
        if (t.name == name) return t;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform f = FindDeep(t.GetChild(i), name);
            if (f != null) return f;
        }
        return null;
    }

    // ---- in-game button: a copy of Pause wearing the zoom sprite

    static GameObject s_hudButton;

    public static void HookHud(CSInterfaceGame hud)
    {
        try
        {
            if (hud == null) return;
            Transform pause = hud.transform.Find("Main/Anchor_TopRight/Btn_Pause");
            if (pause == null)
            {
                Debug.Log("[BAPov] HUD: no encuentro Btn_Pause");
                return;
            }
            Transform parent = pause.parent;

            Transform existing = parent.Find("Btn_Pov");
            if (existing != null)
            {
                s_hudButton = existing.gameObject;
                RefreshHudButton();
                return;
            }

            GameObject clone = NGUITools.AddChild(parent.gameObject, pause.gameObject);
            clone.name = "Btn_Pov";
            clone.transform.localPosition = pause.localPosition + new Vector3(0f, -100f, 0f);

            // Drop the copied Pause messages; the button toggles the mode instead.
            foreach (UIButtonMessage m in clone.GetComponents<UIButtonMessage>())
            {
                m.enabled = false;
                Object.Destroy(m);
            }
            UISprite spr = clone.GetComponent<UISprite>();
            if (spr != null) { spr.width = 80; spr.height = 80; }

            UIButton btn = clone.GetComponent<UIButton>();
            if (btn != null)
            {
                btn.onClick.Clear();
                EventDelegate.Add(btn.onClick, ToggleStatic);
            }

            s_hudButton = clone;
            RefreshHudButton();
            Debug.Log("[BAPov] HUD: boton POV listo");
        }
        catch (System.Exception e)
        {
            Debug.Log("[BAPov] HookHud: " + e);
        }
    }

    static void RefreshHudButton()
    {
        if (s_hudButton == null) return;
        // ZOOMout while the mode is on, ZOOMin while it is off.
        string spriteName = Enabled ? "ZOOMout" : "ZOOMin";
        UISprite spr = s_hudButton.GetComponent<UISprite>();
        if (spr != null) spr.spriteName = spriteName;
        UIButton btn = s_hudButton.GetComponent<UIButton>();
        if (btn != null)
        {
            btn.normalSprite = spriteName;
            btn.hoverSprite = spriteName;
            btn.pressedSprite = spriteName;
            btn.disabledSprite = spriteName;
        }
    }

    // ---- Settings: a toggle row next to Story

    static GameObject s_setOn, s_setOff;

    public static void HookSettings(CSInterfaceSetting panel)
    {
        try
        {
            if (panel == null) return;
            Transform story = panel.transform.Find("Panel/ScrollView/Setting/Story");
            if (story == null)
            {
                Debug.Log("[BAPov] Ajustes: no encuentro la fila Story");
                return;
            }
            Transform parent = story.parent;

            Transform existing = parent.Find("Pov");
            GameObject go;
            if (existing != null)
            {
                go = existing.gameObject;
            }
            else
            {
                // Clone the Story row (its toggle buttons come along) and rename.
                go = NGUITools.AddChild(parent.gameObject, story.gameObject);
                go.name = "Pov";
                go.transform.localPosition = story.localPosition + new Vector3(0f, -65f, 0f);

                // The copied label would keep Story's localized text: drop its
                // localization and set our own caption.
                Transform lbl = go.transform.Find("Label");
                if (lbl != null)
                {
                    UILocalize loc = lbl.GetComponent<UILocalize>();
                    if (loc != null) { loc.enabled = false; Object.Destroy(loc); }
                    UILabel l = lbl.GetComponent<UILabel>();
                    if (l != null) l.text = Text("Setting_PovMode", "POV mode");
                }

                // Every button in the row toggles the mode.
                foreach (UIButton b in go.GetComponentsInChildren<UIButton>(true))
                {
                    b.onClick.Clear();
                    EventDelegate.Add(b.onClick, ToggleStatic);
                }
            }

            Transform on = go.transform.Find("btnOn");
            Transform off = go.transform.Find("btnOff");
            s_setOn = on != null ? on.gameObject : null;
            s_setOff = off != null ? off.gameObject : null;

            RefreshSettings();
            Debug.Log("[BAPov] Ajustes: fila POV lista");
        }
        catch (System.Exception e)
        {
            Debug.Log("[BAPov] HookSettings: " + e);
        }
    }

    static void RefreshSettings()
    {
        bool on = Enabled;
        if (s_setOn != null) s_setOn.SetActive(on);
        if (s_setOff != null) s_setOff.SetActive(!on);
    }

    static string Text(string key, string fallback)
    {
        string v = Localization.Get(key);
        return string.IsNullOrEmpty(v) || v == key ? fallback : v;
    }
}
