/*
 * A tooltip panel for a skill. OnMessageDisplay fills in the name, the description, an
 * additional-effects text and one learn item per level-up effect, then places the panel.
 * OnMessageHide hides the panel, and Start calls it so the panel begins hidden. Awake stores the
 * component in a static field so other code can reach it.
 */
using UnityEngine;

public class CSMessageSkillInfo : MonoBehaviour 
{
	static public CSMessageSkillInfo s_instance;

	public UIPanel		m_Panel;
	public UILabel		m_PlayerName;
	public CSUITrainingSuperSkillLearnItem[] m_SkillItem;
	public UILabel		m_Description;
	/// <summary>
	/// 附加效果的Label
	/// </summary>
	public UILabel m_AddEffectDescription;
	
	void Awake()
    {
    	s_instance = this;	
    }

	// Use this for initialization
	void Start () 
	{
		OnMessageHide();
    }
    /// <summary>
	/// 显示信息
	/// </summary>
    public void OnMessageDisplay( CSDatabase.SkillInfo skillInfo, Vector3 Pos, bool IsMousePos )
    {
        m_Panel.gameObject.SetActive(true);
		//名字
		m_PlayerName.text = skillInfo.m_name;
		
		//技能介绍,根据技能信息
		m_Description.text = skillInfo.m_description;
		
		//可附加效果
		string _AddDesc = "[00FF00]" + Localization.Get("AdditionalEffect") + ":[-]\n[FFFFFF]";
		// Counts only the effects actually written, so the separator goes between entries and
		// never before the first one.
		int _AddEffectIndex = 0;
		
		for ( int i = 0; i < skillInfo.m_appendEffect.Count; i ++)
        {
			// Entries that are not SkillEffect become null through the "as" cast and are skipped.
			CSDatabase.SkillEffect _effect = skillInfo.m_appendEffect[i] as CSDatabase.SkillEffect;
			if( _effect != null )
			{
				if (_AddEffectIndex != 0)
				//如果不是第一个效果需要加，
				{
					_AddDesc += "，";
				}
				string AttributesDesc = _effect.Description;
				
				float MultipleValue = _effect.m_value;
				// && binds tighter than ||, so HpLess values are always scaled, while Append
				// values are scaled only for burning or poison. For example, an m_value of 0.05 is
				// shown as 5.
				if(_effect.m_AttributeType == CSDatabase.SkillAttributeType.HpLess ||
					_effect.m_AttributeType == CSDatabase.SkillAttributeType.Append &&
					(_effect.m_type == (int)CSDatabase.EffectType.Burnning || _effect.m_type == (int)CSDatabase.EffectType.Poison))
				{
					MultipleValue *= 100;
				}
				// The "##" placeholder in the effect text is replaced by the coloured value.
				AttributesDesc = AttributesDesc.Replace("##", "[FFC800]" + MultipleValue.ToString() + "[-]");
				
                
                _AddDesc += AttributesDesc;
                
                _AddEffectIndex ++;
			}
        }
		
		// The trailing [-] closes the [FFFFFF] colour opened in the header.
		m_AddEffectDescription.text = _AddDesc + "[-]";
		
		//资质升级属性
		foreach(CSUITrainingSuperSkillLearnItem obj in m_SkillItem)
		{
			// Hides every item first, so items left from an earlier skill with more level-up
			// effects do not stay visible.
			obj.gameObject.SetActive(false);
		}
		
		CSDatabase.SkillEffect _attribute = null;
		for(int i = 0; i < skillInfo.m_CanLevelUpSkillEffects.Count; i++)
		{
			//取得数据库
			_attribute = CSDatabase.instance.GetCanLevelUpAttribute(skillInfo.m_id, skillInfo.m_CanLevelUpSkillEffects[i]);
			// Item i shows effect i, so m_SkillItem must be at least as long as
			// m_CanLevelUpSkillEffects, or indexing throws.
			CSUITrainingSuperSkillLearnItem obj = m_SkillItem[i];
			//激活实例
			obj.gameObject.SetActive(true);
			//设置数据
			obj.SetData(skillInfo, _attribute, "[FFFFFF]");
		}		
		
        // The offset is scaled by the UI root's pixel size adjustment before it is used in either
        // mode.
        Pos /= CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
		
		if( IsMousePos == true )
		{
			// In mouse mode, Pos is an offset added to the cursor's screen position and then
			// converted to world space through the UI camera.
			Pos += Input.mousePosition;
			Pos = UICamera.mainCamera.ScreenToWorldPoint(Pos);
			m_Panel.transform.position = Pos;
		}
		else
		{
			// Otherwise, Pos is used directly as the panel's local position.
			m_Panel.transform.localPosition = Pos;
		}
	}

	public void OnMessageHide()
	{
        m_Panel.gameObject.SetActive(false);
	}	
}
