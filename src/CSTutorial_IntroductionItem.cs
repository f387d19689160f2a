/*
 * One introduction dialogue panel. It plays voice audio, fades in, types its localized text
 * character by character, then waits for clicks. m_ShowState drives the flow: 0 idle, 1 typing, 2
 * full text with arrow, 3 fading out. Click skips the typing in state 1 and starts the fade-out in
 * state 2. When the fade-out ends, the panel hides and asks the introduction for the next item.
 */
using UnityEngine;
using Holoville.HOTween;
using static Holoville.HOTween.Core.TweenDelegate;

public class CSTutorial_IntroductionItem : MonoBehaviour
{
    [SerializeField]
    private CSTutorial_Introduction m_IntroductionScript = null;
    [SerializeField]
    private UILabel m_NameLabel = null;
    [SerializeField]
    private UISprite m_AlphaObject = null;
    [SerializeField]
    private GameObject m_ArrowObject = null;
    [SerializeField]
    private UILabel m_Text = null;
    [SerializeField]
    private UISprite m_TextBG = null;
    [SerializeField]
    private string m_TextId = null;

    private float m_FateTime = 0.0f;
    private float m_TextSpeed = 0.0f;
    private string m_TempText;
    private int m_TextIndex = 0;
    private float m_TextAccTime = 0.0f;
    private string m_TalkRoleID;
    private int m_ShowState = 0;

    private void Awake()
    {
        if (m_NameLabel != null)
        {
            m_NameLabel.text = string.Empty;
        }
        if (m_Text != null)
        {
            m_Text.text = string.Empty;
        }

        // The text is resolved once: looked up by key, passed through CSLocalization, and each
        // literal backslash-t replaced with a double quote.
        if (m_TextId != string.Empty && m_TextId != null)
        {
            
            m_TempText = Localization.Get(m_TextId);
            m_TempText = CSLocalization.Get(m_TempText);
            m_TempText = m_TempText.Replace("\\t", "\"");
        }

        if (m_ArrowObject != null)
        {
            m_ArrowObject.SetActive(false);
        }

        // Starts hidden until Show activates it.
        gameObject.SetActive(false);
    }

    public void Show(string RoleID, bool IsDirect, float FateTime, float TextSpeed)
    {
        m_TalkRoleID = RoleID;
        m_FateTime = FateTime;
        m_TextSpeed = TextSpeed;
        gameObject.SetActive(true);
        if (m_TextId != string.Empty)
        {
			UnityEngine.Debug.Log(Localization.Get(m_TextId) + " "+ m_TalkRoleID);
			// One AudioSource is reused per item. Its clip path is built from the role ID and the
			// localized text under Sound/Role/<role>/intro/.
			if(gameObject.GetComponent<AudioSource>() == null)
			{
				gameObject.AddComponent<AudioSource>();
			}
			gameObject.GetComponent<AudioSource>().clip = 
				Resources.Load<AudioClip> ("Sound/Role/" + m_TalkRoleID+ "/intro/" + Localization.Get(m_TextId));
			gameObject.GetComponent<AudioSource>().Play();

            CSRoleAudio.s_instance.PlayAudio(Localization.Get(m_TextId), "Sound/Role/" + m_TalkRoleID + "/intro/");
        }
        // Direct mode skips fade-in and typing: the cover goes from 1 to 0, and ShowEnd then hides
        // the item and advances the sequence.
        if (IsDirect)
        {
            m_AlphaObject.alpha = 1.0f;
            CSCommonFunctionScript.AlphaBlending(m_AlphaObject, m_FateTime, 0.0f,
                delegate()
                {
                    ShowEnd();
                }, 0.0f, EaseType.EaseOutSine, UpdateType.Update);
        }
        else
        {
            m_AlphaObject.alpha = 0.0f;
            m_TextBG.alpha = 0.0f;
            // Both fades call FadeInEnd, so it can run twice; each call sets the same name and
            // state 1.
            CSCommonFunctionScript.AlphaBlending(m_AlphaObject, m_FateTime, 1.0f,
                delegate()
                {
                    FadeInEnd();
                }, 0.0f, EaseType.EaseInSine, UpdateType.Update);

            CSCommonFunctionScript.AlphaBlending(m_TextBG, m_FateTime, 1.0f,
                delegate()
                {
                    FadeInEnd();
                }, 0.0f, EaseType.EaseInSine, UpdateType.Update);
        }
    }

    private void FadeInEnd()
    {
        if (m_NameLabel != null)
        {
            CSDatabase.RoleInfo _RoleInfo = CSDatabase.instance.GetRoleInfoById(m_TalkRoleID);
            m_NameLabel.text = _RoleInfo.m_name + ":";
        }
        m_ShowState = 1;
    }

    private void FixedUpdate()
    {
        if (m_Text == null || m_ShowState != 1)
            return;

        // Target index = elapsed time times speed. At speed 20 after 0.25 seconds the target is 5;
        // a label of 3 characters gets characters 3, 4 and 5 appended.
        m_TextAccTime += Time.deltaTime;
        m_TextIndex = (int)(m_TextAccTime * m_TextSpeed);
        if (m_TextIndex <= m_Text.text.Length)
        {
            
            return;
        }
        // Once the index passes the end of m_TempText, typing stops and state 2 begins.
        for (int _index = m_Text.text.Length; _index <= m_TextIndex; ++_index)
        {
            if (_index < m_TempText.Length)
            {
                m_Text.text += m_TempText[_index];
                m_TextIndex = _index;
            }
            else
            {
                ShowTextEnd();
                return;
            }
        }
    }

    public void ShowTextEnd()
    {
        m_ShowState = 2;       
        if (m_ArrowObject != null)
        {
            m_ArrowObject.SetActive(true);
        }
    }

    /// <summary>
    /// State 3 ignores further clicks, so the fade-out and the advance happen once.
    /// </summary>
    public void Click()
    {
        if (m_ShowState == 1)
        {
            m_Text.text = m_TempText;
            ShowTextEnd();
        }
        else if (m_ShowState == 2)
        {
            m_ShowState = 3;
            
            CSRoleAudio.s_instance.Stop();
			if(gameObject.GetComponent<AudioSource>() != null)
			{
				gameObject.GetComponent<AudioSource>().Stop();
			}
			
            CSCommonFunctionScript.AlphaBlending(m_AlphaObject, m_FateTime, 0.0f,
                delegate()
                {
                    ShowEnd();

                }, 0.0f, EaseType.EaseOutSine, UpdateType.Update);
        }
    }

    /// <summary>
    /// Hides itself before the introduction shows the next item.
    /// </summary>
    private void ShowEnd()
    {
        gameObject.SetActive(false);
        m_IntroductionScript.ShowNext(false);
    }
}
