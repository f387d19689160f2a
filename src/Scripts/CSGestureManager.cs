/*
 * Draws touch-feedback effects over the match UI. Start builds two pools of ten CSEffectGesture
 * clones, one for taps and one for holds, under this object. Update runs only in the "Game" scene
 * and converts each touch to UI-root coordinates with GetInputMousePosition. A single finger that
 * moves past a threshold spawns one drag effect that follows it; when a touch ends, it either
 * finishes that drag or starts a free tap effect. With several fingers, each finger drives the
 * hold effect at its own index. Awake publishes the instance through s_instance.
 */
using UnityEngine;

public class CSGestureManager : MonoBehaviour
{
    public static CSGestureManager s_instance;   //單體參考
    public UITexture m_Screen;
    public UISprite m_TargetDepth;
    public GameObject m_CloneTouch;
    public GameObject m_CloneDrag;
    public GameObject m_CloneHold;
    public GameObject m_CloneReHp;
    public CSEffectGesture[] m_Touch;
    public CSEffectGesture[] m_Hold;

    RaycastHit m_RaycastHit;
    GameObject m_UseDrag;
    float m_MoveDistance;
    Vector3 m_TouchRecord;
    float m_DragBornDistance;
    Vector3 m_DragBornRecord;

    void Awake()
    {
        // Assigned in Awake, so other components can read s_instance from their Start; if several
        // instances exist, the last one to wake is kept.
        s_instance = this;

    }

    void Start()
    {
        //init
        m_Touch = new CSEffectGesture[10];
        // Each clone is parented to this object at local origin, and its m_RenderQM.m_target is
        // pointed at m_TargetDepth.
        for(int i = 0 ; i < m_Touch.Length ; i++)
        {
            GameObject objTemp;
            objTemp = Instantiate(m_CloneTouch, Vector3.zero, Quaternion.identity) as GameObject;
            objTemp.transform.parent = gameObject.transform;
            objTemp.transform.localPosition = Vector3.zero;
            m_Touch[i] = objTemp.gameObject.GetComponent<CSEffectGesture>();
            m_Touch[i].m_RenderQM.m_target = m_TargetDepth;
        }

        m_Hold = new CSEffectGesture[10];
        for(int i = 0 ; i < m_Hold.Length ; i++)
        {
            GameObject objTemp;
            objTemp = Instantiate(m_CloneHold, Vector3.zero, Quaternion.identity) as GameObject;
            objTemp.transform.parent = gameObject.transform;
            objTemp.transform.localPosition = Vector3.zero;
            m_Hold[i] = objTemp.gameObject.GetComponent<CSEffectGesture>();
            m_Hold[i].m_RenderQM.m_target = m_TargetDepth;
        }

        // The drag threshold in UI units is texture width ÷ screen width ÷ 20; the float cast
        // avoids integer division. Example: 1280 ÷ 1920 ÷ 20 ≈ 0.033.
        m_DragBornDistance = (float)m_Screen.width / Screen.width / 20.0f;

        // m_Screen only supplies the width above and is then hidden.
        m_Screen.gameObject.SetActive(false);
    }

    void Update()
    {
        if (CSUIsManager.s_CurrentScene != "Game")
        {
            return;
        }

        // While the player has lost by KO and KO touch is enabled, every left press spawns an
        // unparented m_CloneReHp at the player's stomach flag.
        if (CSGameManager.s_instance.m_KOLoser == ROLE_TYPE.PLAYER && CSGameManager.s_GameState == GAMESTATE.GAME_KO && CSGameManager.s_instance.m_KOTouchEnable == true)
        {
            if (Input.GetMouseButtonDown(0) == true)
            {
                GameObject _Go = Instantiate(m_CloneReHp, Vector3.zero, Quaternion.identity) as GameObject;
                _Go.transform.position = CSPlayerStateManager.s_instance.m_FlagStomachF.position;
            }
        }

        // Outside GAMEING, only the hold effects are reset each frame; tap effects are left
        // untouched.
        if (CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            foreach (CSEffectGesture _Hold in m_Hold)
            {
                _Hold.init();
            }
            return;
        }
        // With no touches, init is called on every pooled effect, so mouse-only input never
        // reaches the loop below.
        if (Input.touches.Length == 0)
        {
            foreach (CSEffectGesture _Touch in m_Touch)
            {
                _Touch.init();
            }
            foreach (CSEffectGesture _Hold in m_Hold)
            {
                _Hold.init();
            }
            return;
        }

        if (Input.touches.Length == 0)
        {
            return;
        }

        for (int i = 0; i < Input.touchCount; ++i)
        {
            //按下去
            if (Input.GetTouch(i).phase == TouchPhase.Began && (Input.touches.Length == 1))
            {
                m_TouchRecord = GetInputMousePosition(Input.GetTouch(i).position);
                foreach (CSEffectGesture _Hold in m_Hold)
                {
                    _Hold.init();
                }
            }
            if (Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
            {
                if (Input.touches.Length == 1)
                {
                    // The drag effect is created once, when a single finger has moved farther than
                    // m_DragBornDistance and no drag exists yet.
                    m_MoveDistance = Vector3.Distance(m_TouchRecord, GetInputMousePosition(Input.GetTouch(i).position));
                    if (m_MoveDistance > m_DragBornDistance && m_UseDrag == null)
                    {
                        m_UseDrag = Instantiate(m_CloneDrag, Vector3.zero, Quaternion.identity) as GameObject;
                        m_UseDrag.transform.parent = transform;
                        m_UseDrag.GetComponent<CSEffectGesture>().UseInit(GetInputMousePosition(Input.GetTouch(i).position));
                        m_DragBornRecord = m_UseDrag.transform.position;
                    }

                    if (m_UseDrag != null)
                    {
                        // The drag follows Input.mousePosition rather than the touch's own
                        // position.
                        m_UseDrag.transform.position = GetInputMousePosition(Input.mousePosition);
                    }
                    foreach (CSEffectGesture _Hold in m_Hold)
                    {
                        _Hold.init();
                    }
                }
                else
                {
                    // c walks the hold pool in step with the touch index, so touch i only starts
                    // or moves hold effect i, and touches past the tenth get no hold effect.
                    int c = 0;
                    foreach (CSEffectGesture _Hold in m_Hold)
                    {
                        if (_Hold.m_Enable == false && c == i)
                        {
                            _Hold.UseInit(GetInputMousePosition(Input.GetTouch(i).position));
                        }
                        else if (_Hold.m_Enable == true && c == i)
                        {
                            _Hold.transform.position = GetInputMousePosition(Input.GetTouch(i).position);
                        }
                        ++c;
                    }
                }

            }

            // A release finishes the active drag and clears m_UseDrag so a new one can spawn;
            // otherwise the first idle tap effect starts at the release point, and if all ten are
            // busy, none does.
            if (Input.GetTouch(i).phase == TouchPhase.Ended)
            {
                if (m_UseDrag != null)
                {
                    m_UseDrag.GetComponent<CSEffectGesture>().OnDragOver();
                    m_UseDrag = null;
                }
                else
                {
                    foreach (CSEffectGesture _Touch in m_Touch)
                    {
                        if (_Touch.m_Enable == false)
                        {
                            _Touch.UseInit(GetInputMousePosition(Input.GetTouch(i).position));
                            break;
                        }
                    }
                }

                foreach (CSEffectGesture _Hold in m_Hold)
                {
                    _Hold.init();
                }
            }
        }
    }

    /// <summary>
    /// Converts a screen-pixel position to UI-root space by subtracting the screen centre, scaling
    /// by the UIRoot's local scale on x and y, then multiplying by pixelSizeAdjustment. Example: on
    /// a 1920×1080 screen, (1460, 540) becomes (500, 0, 0) before scaling. Screen.width / 2 is
    /// integer division, so an odd width of 1921 gives 960.
    /// </summary>
    Vector3 GetInputMousePosition(Vector2 currentPos)
    {
        Vector3 m = currentPos;
        Vector3 Itemp = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Vector3 tempCurrent_mousePosition = m - Itemp;
        tempCurrent_mousePosition.x *= CSSceneManager.s_instance.m_UIRoot.transform.localScale.x;
        tempCurrent_mousePosition.y *= CSSceneManager.s_instance.m_UIRoot.transform.localScale.y;

        return tempCurrent_mousePosition * CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
    }
}
