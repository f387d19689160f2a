/*
 * Sets up one chapter node on the general map: its icon, highlight tween, arrows, star rating,
 * anger percentage and whether it can be clicked. Show first resets every indicator. Given null,
 * it parks the node as a grey, unclickable checkpoint. Otherwise it stores the chapter and runs
 * ShowMapButton and ShowmEvaluate against the last finished level for the chapter's mode.
 * ClickItem writes a PlayerPrefs value and passes the stored chapter to the map interface.
 */
using UnityEngine;

public class CSMapGeneralButton : MonoBehaviour
{
	private int m_InitDepth;
	public UISprite m_NullSprite;
	public GameObject m_NowArrow_Blue;
	public GameObject m_NowArrow_Red;
	public UISprite m_Click;
	public UISprite m_Path;
	public BoxCollider m_BoxCollider;
	public GameObject m_EvaluateObject;
	public UISprite[] m_Evaluate;
	public GameObject m_AngryObject;
	public UILabel m_TxtAngry;
	public CSDatabase.ChapterInfo m_ChapterInfoData;
	public TweenColor m_TweenColor;
	public GameObject m_TutorialEffect;
	public GameObject m_TutorialAttach;
	public GameObject m_Target;

	private void Awake()
	{
		// The inspector depth is captured once, so special nodes can be raised by one and later
		// restored without the depth drifting upward.
		this.m_InitDepth = this.m_Click.depth;
	}

	public void Show(CSDatabase.ChapterInfo _Data)
	{
		// Alpha starts at zero so the half-second fade to 1 always plays from fully transparent.
		this.m_NullSprite.alpha = 0f;
		CSCommonFunctionScript.AlphaBlending(this.m_NullSprite, 0.5f, 1f, null, 0f, Holoville.HOTween.EaseType.EaseOutSine, Holoville.HOTween.UpdateType.Update);
		CSPromptManager.s_CheckTargetType(base.transform, CSPromptManager.TargetType.Fight_General, _Data);
		this.m_NowArrow_Blue.SetActive(false);
		this.m_NowArrow_Red.SetActive(false);
		this.m_Target.SetActive(false);
		this.m_EvaluateObject.SetActive(false);
		this.m_AngryObject.SetActive(false);
		if (_Data == null)
		{
			this.m_ChapterInfoData = null;
			this.m_Click.depth = this.m_InitDepth;
			this.m_TweenColor.enabled = false;
			this.m_Click.spriteName = "Checkpoint_icon";
			this.m_Click.MakePixelPerfect();
			this.SetCanClick(false, true);
		}
		else
		{
			this.m_ChapterInfoData = _Data;
			base.gameObject.SetActive(true);
			int lastLevel = CSInterfaceMapGeneral.s_instance.GetLastLevel(this.m_ChapterInfoData.m_Mode);
			this.ShowMapButton(lastLevel);
			this.ShowmEvaluate(lastLevel);
		}
	}

	private void ShowmEvaluate(int LastFinishID)
	{
		// Rating and anger are shown only for finished nodes with position type 1.
		if (this.m_ChapterInfoData.m_ID <= LastFinishID && this.m_ChapterInfoData.m_PosType == 1)
		{
			if (this.m_ChapterInfoData.m_ID <= CSDataCenter.m_PKHallRoad.ChapterLevel_General)
			{
				this.m_AngryObject.SetActive(true);
				this.m_TxtAngry.text = CSGlobalScript.s_GetChapterStepAngry(this.m_ChapterInfoData.m_ID) + "%";
			}
			// Counts entries equal to 1 or 2; for example, an evaluation list of {1, 0, 2} gives
			// 2.
			int starCount = 0;
			foreach (int goalStar in this.m_ChapterInfoData.m_Evaluate)
			{
				if (goalStar == 1 || goalStar == 2)
				{
					starCount++;
				}
			}
			if (starCount == 0 || this.m_ChapterInfoData.m_ID <= CSDataCenter.m_PKHallRoad.ChapterLevel_General)
			{
				UISprite[] evaluate = this.m_Evaluate;
				foreach (var starSprite in evaluate)
				{
					starSprite.gameObject.SetActive(false);
				}
				// Star patterns by count: 1 lights index 1, 2 lights indices 3 and 4, 3 lights 0
				// to 2, and any other count leaves all hidden. The array needs at least five
				// entries for the two-star case.
				if (starCount == 1)
				{
					this.m_Evaluate[1].gameObject.SetActive(true);
				}
				else if (starCount == 2)
				{
					this.m_Evaluate[3].gameObject.SetActive(true);
					this.m_Evaluate[4].gameObject.SetActive(true);
				}
				else if (starCount == 3)
				{
					this.m_Evaluate[0].gameObject.SetActive(true);
					this.m_Evaluate[1].gameObject.SetActive(true);
					this.m_Evaluate[2].gameObject.SetActive(true);
				}
			}
		}
	}

	private void ShowMapButton(int LastFinishID)
	{
		// Subtracting the remainder drops the units digit, so nodes in the same group of ten as
		// the arrow are highlighted. ID 23 and arrow 27 both give 20; ID 31 gives 30 and is not
		// highlighted.
		if (this.m_ChapterInfoData.m_ID - this.m_ChapterInfoData.m_ID % 10 == CSInterfaceMapGeneral.GetArrow() - CSInterfaceMapGeneral.GetArrow() % 10)
		{
			if (this.m_ChapterInfoData.m_PosType == 1)
			{
				this.m_Target.SetActive(true);
			}
			this.m_TweenColor.enabled = true;
		}
		else
		{
			this.m_TweenColor.enabled = false;
		}
		if (this.m_ChapterInfoData.m_ID == LastFinishID)
		{
			this.m_NowArrow_Blue.SetActive(true);
		}
		if (this.m_ChapterInfoData.m_PosType == 1)
		{
			this.m_Click.spriteName = this.m_ChapterInfoData.m_Icon;
			this.m_Click.depth = this.m_InitDepth + 1;
		}
		else if (this.m_ChapterInfoData.m_PosType == 0)
		{
			if (this.m_ChapterInfoData.m_Icon != null)
			{
				this.m_Click.spriteName = this.m_ChapterInfoData.m_Icon;
				this.m_Click.depth = this.m_InitDepth + 1;
			}
			else
			{
				// The earlier and later branches use the same sprite; only the node equal to the
				// last finished level gets the variant.
				if (this.m_ChapterInfoData.m_ID < LastFinishID)
				{
					this.m_Click.spriteName = "Checkpoint_icon";
				}
				else if (this.m_ChapterInfoData.m_ID == LastFinishID)
				{
					this.m_Click.spriteName = "Checkpoint_icon_02";
				}
				else
				{
					this.m_Click.spriteName = "Checkpoint_icon";
				}
				this.m_Click.depth = this.m_InitDepth;
			}
		}
		this.m_Click.MakePixelPerfect();
		// A Dream chapter is clickable only when it is the arrow node and GetLockResult returns
		// false. A true result also stops its highlight tween.
		if (this.m_ChapterInfoData.m_Type == CSDatabase.CSChapterType.Dream)
		{
			if (CSInterfaceMapGeneral.GetArrow() == this.m_ChapterInfoData.m_ID)
			{
				var csTutorialAndLock = CSDatabase.instance.GetUnLockDataByValue(this.m_ChapterInfoData.m_ID);
				if (CSDatabase.instance.GetLockResult(csTutorialAndLock))
				{
					this.m_TweenColor.enabled = false;
					this.SetCanClick(false, true);
				}
				else
				{
					this.SetCanClick(true, false);
				}
			}
			else
			{
				this.SetCanClick(false, true);
			}
		}
		else
		{
			var chapterLevel = 0;
			chapterLevel = CSDataCenter.m_PKHallRoad.ChapterLevel_General;
			// For nodes at or below the reached level: when connected, only type 1 nodes and the
			// reached node itself are clickable; when offline, every reached node is clickable.
			if (this.m_ChapterInfoData.m_ID <= chapterLevel)
			{
				if (CSNetworkManager.s_NowNetwork.m_Connection)
				{
					if (this.m_ChapterInfoData.m_PosType == 1)
					{
						this.SetCanClick(true, false);
					}
					else if (this.m_ChapterInfoData.m_ID == chapterLevel)
					{
						this.SetCanClick(true, false);
					}
					else
					{
						this.SetCanClick(false, true);
					}
				}
				else
				{
					this.SetCanClick(true, false);
				}
			}
			else if (this.m_ChapterInfoData.m_PosType == 1)
			{
				this.SetCanClick(false, true);
			}
			else
			{
				this.SetCanClick(false, false);
			}
		}
	}

	private void SetCanClick(bool IsCanClick, bool IsGray)
	{
		// Grey is shown by tinting the sprite black; white leaves it untinted.
		if (IsGray)
		{
			this.m_Click.color = Color.black;
		}
		else
		{
			this.m_Click.color = Color.white;
		}
		this.m_BoxCollider.enabled = IsCanClick;
	}

	public void ClickItem()
	{
		Debug.Log("cccccccccccccccccccccChapter" + this.m_ChapterInfoData.m_Chapter);
		Debug.Log("cccccccccccccccccccccChapter" + this.m_ChapterInfoData.m_ID);
		Debug.Log("cccccccccccccccccccccChapter" + this.m_ChapterInfoData.m_Section);
		// Section 18 copies the stored "bossdifficult" value into "superboss". Every other section
		// writes 0, so an old value never carries over.
		if (this.m_ChapterInfoData.m_Section == 18)
		{
			PlayerPrefs.SetFloat("superboss", PlayerPrefs.GetFloat("bossdifficult"));
		}
		else
		{
			PlayerPrefs.SetFloat("superboss", 0f);
		}
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		CSInterfaceMapGeneral.s_instance.OnOpenInformation(this.m_ChapterInfoData);
	}
}
