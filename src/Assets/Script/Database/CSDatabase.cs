/*
 * Loads text tables for skills, skill point costs, stories, armor suits, tutorial and unlock
 * rules, VIP limits and skill growth costs into the shared CSDatabase tables, and answers lookups
 * on them. Each Load method gets raw text from LoadTextData and passes it to ParseTextData with a
 * callback that turns one row into an object and stores it. Some loads read tables filled by
 * others: suit rows look up skills and unlock rows look up roles, so those tables must be loaded
 * first. Skill levels live on SkillEffect objects inside each SkillInfo, and the level setters
 * here change those objects in place. Most unlock queries return early, reporting nothing locked,
 * when the scene manager's lock system is off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class CSDatabase
{
    #region 技能

    /// <summary>
    /// Returns null when the index has no entry, so callers must test the result.
    /// </summary>
    public SkillEffectType GetSkillEffectTypeByIndex(int index)
    {
        if (m_effectDescription.ContainsKey(index))
        {
            return m_effectDescription[index];
        }
        return null;
    }

    public SkillTable GetSkillTable()
    {
        return m_skillTable;
    }

    /// <summary>
    /// A null or empty id, or one not loaded from skill_info, yields null rather than an exception.
    /// </summary>
    public SkillInfo GetSkillInfoById(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            if (m_skillTable.ContainsKey(id))
                return m_skillTable[id];
        }

        return null;
    }

    /// <summary>
    /// 設定技能等級
    /// </summary>
    public void SetSkillLv(string SkillID, ROLE_TYPE Type, int LvCDTime, int LvCost, int LvDamage, int LvHpLess, int LvSelfDamage)
    {
        // Writes five attribute levels for the chosen role; the last argument is stored on the
        // Success attribute. Unknown ids are ignored without error.
        SkillInfo SkillInfo = GetSkillInfoById(SkillID);
        if (SkillInfo != null)
        {
            SkillInfo.GetSkillAttribute(Type, SkillAttributeType.CDTime).Lv = LvCDTime;
            SkillInfo.GetSkillAttribute(Type, SkillAttributeType.Cost).Lv = LvCost;
            SkillInfo.GetSkillAttribute(Type, SkillAttributeType.Damage).Lv = LvDamage;
            SkillInfo.GetSkillAttribute(Type, SkillAttributeType.HpLess).Lv = LvHpLess;
            SkillInfo.GetSkillAttribute(Type, SkillAttributeType.Success).Lv = LvSelfDamage;
        }
    }

    /// <summary>
    /// 設定技能等級
    /// </summary>
    public void SetSkillLv(string id, int lv)
    {
        // Sets only the skill's overall level; the per-attribute SkillEffect levels are left as
        // they are.
        SkillInfo skillInfo = GetSkillInfoById(id);
        if (skillInfo != null)
            skillInfo.skilllv = lv;
    }

    /// <summary>
    /// Levels are applied by position: eachlvs[i] goes to the i-th entry of
    /// m_CanLevelUpSkillEffects, so the list must follow the growth column order read in
    /// LoadSkillInfoData. Lists shorter than four are rejected outright. Extra values beyond the
    /// skill's growable attributes are ignored, so with six values and three growable attributes
    /// only the first three are used.
    /// </summary>
    public void SetSkillAttributesLv(string id, List<int> eachlvs)
    {
        SkillInfo skillInfo = GetSkillInfoById(id);
        if (skillInfo == null || eachlvs.Count < 4)
            return;
        for (int i = 0; i < eachlvs.Count && i < skillInfo.m_CanLevelUpSkillEffects.Count; i++)
        {
            // Resolves the PLAYER attribute object through GetCanLevelUpAttribute, so the level
            // lands on the object stored in the skill and is seen by later lookups.
            SkillEffect skillEffect = instance.GetCanLevelUpAttribute(skillInfo.m_id, skillInfo.m_CanLevelUpSkillEffects[i]);
            if (skillEffect != null)
                skillEffect.Lv = eachlvs[i];
        }
    }

    /// <summary>
    /// 清除所有技能等級
    /// </summary>
    public void ClearSkillLv()
    {
        // Resets every loaded skill, but only the PLAYER attribute objects; the ENEMY copies made
        // by NewAttribute keep their levels.
        foreach (KeyValuePair<string, SkillInfo> kp in m_skillTable)
        {
            kp.Value.skilllv = 0;
            //每個技能的第1個參數為綜合參數
            kp.Value.GetSkillAttribute(ROLE_TYPE.PLAYER, SkillAttributeType.CDTime).Lv = 0;
            kp.Value.GetSkillAttribute(ROLE_TYPE.PLAYER, SkillAttributeType.Cost).Lv = 0;
            kp.Value.GetSkillAttribute(ROLE_TYPE.PLAYER, SkillAttributeType.Damage).Lv = 0;
            kp.Value.GetSkillAttribute(ROLE_TYPE.PLAYER, SkillAttributeType.HpLess).Lv = 0;
            kp.Value.GetSkillAttribute(ROLE_TYPE.PLAYER, SkillAttributeType.Success).Lv = 0;
        }
    }



    // 讀取skill_info
    void LoadSkillInfoData()
    {

        // Init runs before the rows are parsed, and rows collect in a local list first so they can
        // be sorted before they go into m_skillTable.
        Init();
        string _data = LoadTextData("skill_info");

        ArrayList _skillTable = new ArrayList();

        // Called once per row; rows with fewer than twelve fields are logged and skipped, so they
        // never reach the table.
        ParseTextData(_data, (fields) =>
        {
            // 檢查欄位數
            if (fields.Length < 12)
            {
                Debug.Log("There are not enough fields in skill_info");
                return;
            }

            SkillInfo skillInfo = new SkillInfo();
            skillInfo.m_id = CSCommonFunctionScript.GetStringData(fields, (int)SkillField.id);
            skillInfo.m_name = CSLocalization.Get(CSCommonFunctionScript.GetStringData(fields, (int)SkillField.name));
            skillInfo.m_description = CSLocalization.Get(CSCommonFunctionScript.GetStringData(fields, (int)SkillField.description));
            skillInfo.m_type = CSCommonFunctionScript.GetIntData(fields, (int)SkillField.type, skillInfo.m_id + " skill_info 技能模式 error");
            skillInfo.m_target = CSCommonFunctionScript.GetIntData(fields, (int)SkillField.target, skillInfo.m_id + " skill_info 施放對象 error");
            // The id prefix picks the skill type; an id matching none of the three prefixes keeps
            // the default m_SkillType.
            if (skillInfo.m_id.StartsWith("0301"))
                skillInfo.m_SkillType = SkillType.Initiative;
            else if (skillInfo.m_id.StartsWith("0302"))
                skillInfo.m_SkillType = SkillType.Passive;
            else if (skillInfo.m_id.StartsWith("0305"))
                skillInfo.m_SkillType = SkillType.Foul;

            // append info
            if (fields[(int)SkillField.append] != string.Empty)
            {
                // The append column is a JSON object whose values are tables with optional "type"
                // and "base" keys; int.Parse and float.Parse throw on non-numeric text, which
                // would stop this row.
                Hashtable table = MiniJSON.jsonDecode(fields[(int)SkillField.append]) as Hashtable;
                foreach (DictionaryEntry entry in table)
                {
                    Hashtable tempTable = entry.Value as Hashtable;

                    SkillEffect tempAppend = new SkillEffect();

                    if (tempTable.ContainsKey("type"))
                        tempAppend.m_type = int.Parse(tempTable["type"].ToString());
                    if (tempTable.ContainsKey("base"))
                        tempAppend.m_value_base = float.Parse(tempTable["base"].ToString());
                    // Append effects start at level 1, unlike the Damage and other attributes,
                    // which NewAttribute sets to level 0.
                    tempAppend.Target = skillInfo.m_target;
                    tempAppend.m_AttributeType = SkillAttributeType.Append;
                    tempAppend.Lv = 1;

                    // The same SkillEffect object goes into both lists, so a change made through
                    // one list is seen through the other.
                    skillInfo.m_effect.Add(tempAppend);
                    skillInfo.m_appendEffect.Add(tempAppend);
                }
            }

            skillInfo.m_selfDamage = CSCommonFunctionScript.GetFloatData(fields, (int)SkillField.self_damage);
            skillInfo.m_BuySkillLimitLv = CSCommonFunctionScript.GetIntData(fields, (int)SkillField.limit_lv, skillInfo.m_id + " skill_info 升級上限 error");
            // One status code carries both the defend flag and the dodge flags: 0 to 2 cannot be
            // defended and 3 to 5 can; the code modulo 3 gives 0 for no dodge, 1 for dodge shown
            // on the right and 2 for dodge shown on the left. For example, status 4 gives defend
            // true, dodge true, left display false. Codes outside 0 to 5 leave all three fields at
            // their defaults.
            int status = CSCommonFunctionScript.GetIntData(fields, (int)SkillField.status, skillInfo.m_id + " skill_info 可閃躲/防禦 error");
            switch (status)
            {
                case 0:
                case 1:
                case 2:
                    skillInfo.m_canDefense = false;
                    break;
                case 3:
                case 4:
                case 5:
                    skillInfo.m_canDefense = true;
                    break;

            }
            switch (status)
            {
                case 0:
                case 3:
                    skillInfo.m_canDodge = false;
                    break;
                case 1:
                case 4:
                    skillInfo.m_canDodge = true;
                    skillInfo.m_DodgeDisplayForLeft = false;
                    break;
                case 2:
                case 5:
                    skillInfo.m_canDodge = true;
                    skillInfo.m_DodgeDisplayForLeft = true;
                    break;

            }
            skillInfo.m_equipedLevelLimit = CSCommonFunctionScript.GetIntData(fields, (int)SkillField.lv_condition, skillInfo.m_id + " skill_info 限制等級 error");
            skillInfo.m_action = CSCommonFunctionScript.GetStringData(fields, (int)SkillField.action);
            skillInfo.m_camera = CSCommonFunctionScript.GetStringData(fields, (int)SkillField.camera);

            ArrayList soundIDArray = new ArrayList();
            // The sound and effect columns are JSON arrays; when decoding yields null the skill
            // keeps its existing lists.
            soundIDArray = (ArrayList)MiniJSON.jsonDecode(fields[(int)SkillField.sound]);
            if (soundIDArray != null)
                skillInfo.m_soundID = soundIDArray;

            ArrayList effectIDArray = new ArrayList();
            effectIDArray = (ArrayList)MiniJSON.jsonDecode(fields[(int)SkillField.effect]);
            if (effectIDArray != null)
                skillInfo.m_effectID = effectIDArray;

            skillInfo.m_icon = CSCommonFunctionScript.GetStringData(fields, (int)SkillField.icon);

            //紀錄此技能可進入PVP的屬性資料。
            ArrayList data = new ArrayList();

            // The atk column is a JSON array read as [base, add, type, damage count], for example
            // [10,2,1,3] gives base 10, add 2, type 1 and 3 hits. TryParse leaves 0 for any
            // element that does not parse, but the array must have at least four elements.
            data = (ArrayList)MiniJSON.jsonDecode(fields[(int)SkillField.atk]);
            if (data != null)
            {
                SkillEffect tempEffect = new SkillEffect();
                tempEffect.Target = skillInfo.m_target;

                float.TryParse(data[0].ToString(), out tempEffect.m_value_base);
                float.TryParse(data[1].ToString(), out tempEffect.m_value_add);
                int.TryParse(data[2].ToString(), out tempEffect.m_type);
                int.TryParse(data[3].ToString(), out tempEffect.m_DamageCount);
                tempEffect.m_AttributeType = SkillAttributeType.Damage;
                // The Damage effect is kept both in m_effect, which GetSkillEffect uses, and in
                // the PLAYER and ENEMY attribute lists, which level lookups use.
                skillInfo.m_effect.Add(tempEffect);

                NewAttribute(skillInfo.m_Attribute, tempEffect);
                data = null;
            }

            // The four columns right after atk hold [base, add] pairs, and the loop counter is
            // cast to SkillAttributeType, so the column order must match that enum's values 1 to
            // 4.
            for (int AttributeIndex = 1; AttributeIndex <= 4; AttributeIndex++)
            {
                data = (ArrayList)MiniJSON.jsonDecode(fields[AttributeIndex + (int)SkillField.atk]);
                if (data != null)
                {
                    SkillEffect tempEffect = new SkillEffect();

                    float.TryParse(data[0].ToString(), out tempEffect.m_value_base);
                    float.TryParse(data[1].ToString(), out tempEffect.m_value_add);
                    tempEffect.m_AttributeType = (SkillAttributeType)AttributeIndex;
                    NewAttribute(skillInfo.m_Attribute, tempEffect);
                    data = null;
                }
            }

            int BeHit = 0;
            // A non-numeric attacked column parses as 0, so the skill gets FISTTYPE value 0.
            int.TryParse((fields[(int)SkillField.attacked]).ToString(), out BeHit);
            skillInfo.m_fist = (FISTTYPE)BeHit;

            // The growth columns are optional; shorter rows leave m_CanLevelUpSkillEffects empty,
            // so SetSkillAttributesLv changes nothing for that skill.
            if (fields.Length > (int)SkillField.growth)
            {
                data = (ArrayList)MiniJSON.jsonDecode(fields[(int)SkillField.growth]);
                if (data != null)
                {
                    for (int i = 0; i < data.Count && i < 4; i++)
                    {
                        // Growth entries are 1-based in the file and converted to 0-based enum
                        // values, so [2,3] becomes attribute types 1 and 2. At most four are
                        // taken.
                        int index = -1 + int.Parse(data[i].ToString());
                        skillInfo.m_CanLevelUpSkillEffects.Add((SkillAttributeType)index);
                    }
                }

                for (int i = 0; i < skillInfo.m_CanLevelUpSkillEffects.Count; i++)
                {
                    // The lookup runs on the local SkillInfo, which is not in m_skillTable yet, so
                    // it cannot go through GetCanLevelUpAttribute.
                    SkillEffect tempEffect = skillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, skillInfo.m_CanLevelUpSkillEffects[i]);     // not yet in m_skillTable
                    if (tempEffect != null)
                    {
                        // Each growable attribute takes its mode code from the column at
                        // growthmode plus its position; these codes are the keys of
                        // m_LevelUpSkillCostTable filled by LoadLevelUpSkillCostData.
                        tempEffect.m_LevelUpModeCode = fields[(int)SkillField.growthmode + i].ToString();
                    }
                }
            }

            _skillTable.Add(skillInfo);
        });

        // The sort fixes the order in which rows enter m_skillTable; when two rows share an id,
        // the one that sorts later replaces the earlier.
        _skillTable.Sort(new SkillDoingComparer());

        foreach (SkillInfo skillInfo in _skillTable)
        {
            if (m_skillTable.ContainsKey(skillInfo.m_id))
                m_skillTable[skillInfo.m_id] = skillInfo;
            else
                m_skillTable.Add(skillInfo.m_id, skillInfo);
        }

        // An empty skill table marks the whole database as broken through s_IsDataError and
        // reports an event when CSTalkingData exists.
        if (m_skillTable.Count == 0)
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "txt", "skill_info");
            }
            Debug.LogWarning("資料錯誤txt skill_info");

            s_IsDataError = true;
        }

    }

    /// <summary>
    /// Keeps the given effect as the PLAYER attribute and adds a field-by-field copy as the ENEMY
    /// attribute, so player and enemy levels can differ. Both start at level 0. The copy does not
    /// take Target, and Data must already contain both ROLE_TYPE keys.
    /// </summary>
    void NewAttribute(Dictionary<ROLE_TYPE, List<SkillEffect>> Data, SkillEffect EffectData)
    {
        EffectData.Lv = 0;

        SkillEffect SkillEffectRole = new SkillEffect();
        SkillEffectRole.m_DamageCount = EffectData.m_DamageCount;
        SkillEffectRole.m_AttributeType = EffectData.m_AttributeType;
        SkillEffectRole.m_value_add = EffectData.m_value_add;
        SkillEffectRole.m_value_base = EffectData.m_value_base;
        SkillEffectRole.m_type = EffectData.m_type;
        SkillEffectRole.Lv = 0;
        Data[ROLE_TYPE.ENEMY].Add(SkillEffectRole);
        Data[ROLE_TYPE.PLAYER].Add(EffectData);
    }

    /// <summary>
    /// Builds two separate SkillEffect objects with the same values at level 0, one for each role,
    /// so neither shares state with the other.
    /// </summary>
    void NewAttribute(Dictionary<ROLE_TYPE, List<SkillEffect>> Data, SkillAttributeType Type, int Base, int Add, int LvMax)
    {
        SkillEffect TempEffect = new SkillEffect();

        TempEffect.m_AttributeType = Type;
        TempEffect.m_value_add = Add;
        TempEffect.m_value_base = Base;
        TempEffect.Lv = 0;
        Data[ROLE_TYPE.ENEMY].Add(TempEffect);

        TempEffect = new SkillEffect();
        TempEffect.m_AttributeType = Type;
        TempEffect.m_value_add = Add;
        TempEffect.m_value_base = Base;
        TempEffect.Lv = 0;
        Data[ROLE_TYPE.PLAYER].Add(TempEffect);

    }
    /// <summary>
    /// dataType 0 selects m_effect and any other value selects m_attributeLimit. Each effect's
    /// type, target, base and add are copied into new objects before CalEffect, so the level
    /// calculation cannot change the stored table entries. The id is expected to name a loaded
    /// skill.
    /// </summary>
    public ArrayList GetSkillEffect(string id, int lv, int dataType)
    {
        SkillInfo skillInfo = GetSkillInfoById(id);

        ArrayList tempEffectArray;
        //dataType 0表示招式效果 1表示屬性限制效果
        if (dataType == 0)
            tempEffectArray = skillInfo.m_effect;
        else
            tempEffectArray = skillInfo.m_attributeLimit;

        ArrayList _effectData = new ArrayList();
        foreach (SkillEffect effect in tempEffectArray)
        {
            SkillEffect tempEffect = new SkillEffect();
            tempEffect.m_type = effect.m_type;
            tempEffect.Target = effect.Target;
            tempEffect.m_value_base = effect.m_value_base;
            tempEffect.m_value_add = effect.m_value_add;

            _effectData.Add(tempEffect);
        }

        return skillInfo.CalEffect(_effectData, lv);
    }

    /// <summary>
    /// Returns the PLAYER attribute object itself, not a copy, so writing its Lv changes the stored
    /// skill.
    /// </summary>
    public SkillEffect GetCanLevelUpAttribute(string skillid, SkillAttributeType attributetype)
    {
        SkillInfo skillInfo = GetSkillInfoById(skillid);
        if (skillInfo == null)
        {
            return null;
        }
        return skillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, attributetype);
    }
    #endregion

    void LoadSkillPointCostData()
    {
        // Each row maps a level to a skill point cost; a later row with the same level replaces
        // the earlier one.
        string _data = LoadTextData("skill_point_cost", "UrlFile");

        ParseTextData(_data, (fields) =>
        {
            // 檢查欄位數
            if (fields.Length < 2)
            {
                Debug.Log("There are not enough fields in skill_point_cost");
                return;
            }

            SkillPointCost tempSkillPointCost = new SkillPointCost();
            tempSkillPointCost.m_lv = int.Parse(fields[(int)SkillPointCostField.lv].ToString());
            tempSkillPointCost.m_cost = int.Parse(fields[(int)SkillPointCostField.cost].ToString());

            if (m_skillPointCostTable.ContainsKey(tempSkillPointCost.m_lv))
                m_skillPointCostTable[tempSkillPointCost.m_lv] = tempSkillPointCost;
            else
                m_skillPointCostTable.Add(tempSkillPointCost.m_lv, tempSkillPointCost);
        });

    }

    /// <summary>
    /// 依等級取得技能點花費
    /// </summary>
    public int GetCostByLv(int Lv)
    {
        // A level with no row costs int.MaxValue, so a cost check for that level cannot pass with
        // any smaller point total.
        if (!m_skillPointCostTable.ContainsKey(Lv))
        {
            return int.MaxValue;
        }

        return m_skillPointCostTable[Lv].m_cost;
    }

    #region 劇情

    /// <summary>
    /// 取得劇情列表
    /// </summary>
    /// <param name="ShowTime">出現時間</param>
    /// <param name="ID">劇情編號</param>
    /// <returns>劇情列表</returns>
    public ArrayList GetStoryByID(int ShowTime, int ID)
    {
        // Looks up story lines for the current PK role first and falls back to the shared story
        // when the role has none for this chapter and time.
        ArrayList Result = null;

        RoleStoryContent RoleStoryData = null;
        if (m_RoleStoryContent.ContainsKey(CSDataCenter.m_PKRoleInfo.RoleID))
        {
            RoleStoryData = m_RoleStoryContent[CSDataCenter.m_PKRoleInfo.RoleID];
        }

        // Integer division drops the last digit, so 1234 and 1239 both look up chapter 1230;
        // stories are only found under ids that are multiples of ten.
        ID = (ID / 10) * 10;
        if (RoleStoryData != null)
        {
            // ShowTime 0 selects the opening lines and 1 the closing lines; any other value finds
            // nothing for the role and goes to the shared story.
            switch (ShowTime)
            {
                case 0:
                    if (RoleStoryData.m_StoryBeginData.ContainsKey(ID))
                    {
                        Result = RoleStoryData.m_StoryBeginData[ID];
                    }
                    break;
                case 1:
                    if (RoleStoryData.m_StoryEndData.ContainsKey(ID))
                    {
                        Result = RoleStoryData.m_StoryEndData[ID];
                    }
                    break;
            }
        }

        if (Result == null)
        {
            Result = GetPublicStory(ShowTime, ID);
        }

        return Result;
    }

    /// <summary>
    /// 取得共同劇情
    /// </summary>
    /// <param name="ShowTime">出現時間</param>
    /// <param name="ID">劇情編號</param>
    /// <returns>劇情列表</returns>
    private ArrayList GetPublicStory(int ShowTime, int ID)
    {
        // The shared story is stored under int.MaxValue as a string by LoadStoryData, so at least
        // one row without a RoleUse value must have been loaded or this lookup throws.
        RoleStoryContent StoryContent = m_RoleStoryContent[int.MaxValue.ToString()];
        switch (ShowTime)
        {
            case 0:
                if (StoryContent.m_StoryBeginData.ContainsKey(ID))
                {
                    return StoryContent.m_StoryBeginData[ID];
                }
                break;
            case 1:
                if (StoryContent.m_StoryEndData.ContainsKey(ID))
                {
                    return StoryContent.m_StoryEndData[ID];
                }
                break;
        }

        return null;
    }

    void LoadStoryData()
    {
        // Rows are grouped by role, then by show time, then by chapter, keeping file order inside
        // each group.
        string _data = LoadTextData("story_info", "UrlFile");

        ParseTextData(_data, (fields) =>
        {
            //保存本次的對應的關卡與對話時間、角色聲音
            if (fields[0] != string.Empty)
                s_StoryChapterID = int.Parse(fields[0]);

            if (fields[1] != string.Empty)
                s_StoryShowTime = int.Parse(fields[1]);

            if (fields[2] != string.Empty)  //rolename.path
                s_StoryRoleAudio = fields[2];

            StoryItem Item = new StoryItem();

            Item.m_RoleAudio = s_StoryRoleAudio;
            Item.m_CG = fields[(int)StoryField.CG];
            Item.m_RoleL = fields[(int)StoryField.RoleL];
            Item.m_RoleM = fields[(int)StoryField.RoleM];
            Item.m_RoleR = fields[(int)StoryField.RoleR];
            // The talking-role column must hold an integer or int.Parse throws for this row.
            Item.m_TalkRole = int.Parse(fields[(int)StoryField.TalkRole]);//對話角色
            Item.m_Talk = fields[(int)StoryField.Talk];
            // The face and role-use columns are optional, so short rows leave those fields unset.
            if (fields.Length > (int)StoryField.FaceL)
            {
                Item.m_FaceL = fields[(int)StoryField.FaceL];
            }
            if (fields.Length > (int)StoryField.FaceM)
            {
                Item.m_FaceM = fields[(int)StoryField.FaceM];
            }
            if (fields.Length > (int)StoryField.FaceR)
            {
                Item.m_FaceR = fields[(int)StoryField.FaceR];
            }

            if (fields.Length > (int)StoryField.RoleUse)
            {
                Item.m_RoleUse = fields[(int)StoryField.RoleUse];
            }
            // Rows with no role use go to the shared story key, the same key GetPublicStory reads.
            if (string.IsNullOrEmpty(Item.m_RoleUse))
            {
                Item.m_RoleUse = int.MaxValue.ToString();
            }

            RoleStoryContent StoryContent = new RoleStoryContent();
            if (!m_RoleStoryContent.ContainsKey(Item.m_RoleUse))
            {
                m_RoleStoryContent.Add(Item.m_RoleUse, StoryContent);
            }
            else
            {
                StoryContent = m_RoleStoryContent[Item.m_RoleUse];
            }

            Dictionary<int, ArrayList> ContentData = null;
            // Only show times 0 and 1 are stored; a row with any other carried show time is built
            // but dropped.
            if (s_StoryShowTime == 0)
            {
                ContentData = StoryContent.m_StoryBeginData;
            }
            else if (s_StoryShowTime == 1)
            {
                ContentData = StoryContent.m_StoryEndData;
            }

            if (ContentData != null)
            {
                if (!ContentData.ContainsKey(s_StoryChapterID))
                {
                    ContentData.Add(s_StoryChapterID, new ArrayList());
                }
                ContentData[s_StoryChapterID].Add(Item);
            }
        });
    }
    #endregion

    #region 防具共鳴技能
    /// <summary>
    /// 取得特殊共鳴技能(外掛NPC專用)
    /// </summary>
    public SkillInfo GetEnemySkillPassive(string[] equipIn)
    {
        // Returns the skill of the first matching suit that has no entry in m_suitSkill, so a
        // matching suit that has an m_suitSkill entry is skipped and the search goes on. The order
        // follows the enumeration of m_suitTable.Values.
        foreach (SuitInfo suitInfo in m_suitTable.Values)
        {
            int tempCount = 0;
            for (int i = 0; i < suitInfo.m_equip.Length; i++)
            {
                // A slot counts only when the suit names an item there and the given equipment has
                // the same id in the same slot; equipIn must have at least as many slots as the
                // suit.
                if (suitInfo.m_equip[i] == equipIn[i] && suitInfo.m_equip[i] != string.Empty)
                    tempCount++;
            }
            //小於條件則不納入計算
            if (tempCount >= suitInfo.m_condition)
            {
                //指定技能為特殊共鳴技能，其餘返回防具共鳴
                if (!m_suitSkill.ContainsKey(suitInfo.m_id))
                {
                    return suitInfo.m_skillInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 取得玩家身上防具共鳴技能
    /// </summary>
    /// <returns>假設沒有任何符合條件的防具，會回傳null</returns>
    public SuitSkill GetSuitSkillOfCurrent()
    {
        return GetSuitSkillByEquip(CSDataCenter.m_PKRoleInfo.EquipIn);
    }

    /// <summary>
    /// 取得NPC防具共鳴技能
    /// </summary>
    /// <returns>假設沒有任何符合條件的防具，會回傳null</returns>
    public SuitSkill GetSuitSkillByEquip(string[] equip)
    {
        // Collects every suit whose matched slot count reaches its condition. For example, with
        // condition 2 and two of six slots matching, the suit is included.
        SuitSkill result = new SuitSkill(); // 蒐集符合條件的SuitInfo共鳴技能，看看有幾個
        foreach (SuitInfo suitInfo in m_suitTable.Values)
        {
            //計算身上防具是否符合條件.
            int tempCount = 0;
            for (int i = 0; i < suitInfo.m_equip.Length; i++)
            {
                if (suitInfo.m_equip[i] == equip[i] && suitInfo.m_equip[i] != string.Empty)
                    tempCount++;
            }

            //符合條件, 激發共鳴技能.
            if (tempCount >= suitInfo.m_condition)
            {
                result.Add(suitInfo.m_id, suitInfo);
            }
        }

        // Returns null instead of an empty collection, so callers test for null rather than Count.
        if (result.Count > 0)
            return result;
        return null;
    }

    /// <summary>
    /// 取得防具共鳴資訊
    /// </summary>
    public SuitInfo GetSuitInfoById(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            if (m_suitTable.ContainsKey(id))
                return m_suitTable[id];
        }

        return null;
    }
    #endregion

    #region 防具共鳴

    // 讀取suit_info
    void LoadSuitInfoData()
    {
        // Each row must have at least five fields; skill_info must already be loaded, since the
        // suit's skill is looked up here and an unknown id leaves m_skillInfo null.
        string _data = LoadTextData("suit_info");

        ParseTextData(_data, (fields) =>
        {
            // 檢查欄位數
            if (fields.Length < 5)
            {
                Debug.Log("There are not enough fields in suit_info");
                return;
            }

            SuitInfo suitInfo = new SuitInfo();
            suitInfo.m_id = fields[(int)SuitField.id];
            suitInfo.m_name = CSLocalization.Get(fields[(int)SuitField.name]);
            // The equip column is a JSON array read into six slots, so it needs at least six
            // elements; null elements leave that slot at its existing value.
            ArrayList tempArray = (ArrayList)MiniJSON.jsonDecode(fields[(int)SuitField.equip]);
            for (int i = 0; i < 6; i++)
            {
                if (tempArray[i] != null)
                    suitInfo.m_equip[i] = tempArray[i].ToString();
            }
            suitInfo.m_skillInfo = instance.GetSkillInfoById(fields[(int)SuitField.skillinfo]);
            suitInfo.m_condition = CSCommonFunctionScript.GetIntData(fields, (int)SuitField.condition, suitInfo.m_id + " suit_info 須符合的件數 error");
            if (fields.Length > (int)SuitField.Change)
                suitInfo.m_RoleChange = fields[(int)SuitField.Change];
            m_suitTable.Add(suitInfo.m_id, suitInfo);
        });
    }

    #endregion

    #region 遊戲點點達 cs_tutorial_and_unlock

    /// <summary>
    /// 取得任務解鎖列表
    /// </summary>
    /// <param name="UnLockData">已解鎖列表</param>
    /// <returns></returns>
    public ArrayList GetUnLockMission(ArrayList UnLockData)
    {
        // With the lock system off the caller's list comes back unchanged, so nothing new is
        // unlocked or reported.
        if (!CSSceneManager.s_instance.m_LockSystem)
        {
            return UnLockData;
        }

        // Adds the id of every mission-type rule whose mission is finished; the list is changed in
        // place and returned, and ids already present are not checked, so repeated calls can add
        // duplicates.
        foreach (KeyValuePair<string, CSTutorialAndLock> Data in m_TutorialAndLocData)
        {
            if (Data.Value.m_Type == TutorialAndLockType.Mission)
            {
                MissionInfo missionInfo = instance.GetMissionInfoById(Data.Value.m_Value.ToString());
                if (missionInfo != null)
                {
                    if (missionInfo.m_State == MissionState.Finish)
                    {
                        UnLockData.Add(Data.Value.m_ID);
                    }
                }
            }
        }

        return UnLockData;
    }


    /// <summary>
    /// 取得角色等級解鎖列表
    /// </summary>
    /// <param name="Min">最小等級</param>
    /// <param name="Max">最大等級</param>
    /// <param name="UnLockData">已解鎖列表</param>
    /// <returns></returns>
    public ArrayList GetUnLockRoleData(int Min, int Max, ArrayList UnLockData)
    {
        // With the lock system off the caller's list comes back unchanged.
        if (!CSSceneManager.s_instance.m_LockSystem)
        {
            return UnLockData;
        }

        foreach (KeyValuePair<string, CSTutorialAndLock> Data in m_TutorialAndLocData)
        {
            if (Data.Value.m_Type == TutorialAndLockType.Level)
            {
                // The range excludes Min and includes Max, so Min 5 and Max 7 unlock rules with
                // values 6 and 7 but not 5.
                if ((Data.Value.m_Value > Min) && (Data.Value.m_Value <= Max))
                {
                    UnLockData.Add(Data.Value.m_ID);
                }
            }
        }

        return UnLockData;
    }

    /// <summary>
    /// 取得解鎖資訊
    /// </summary>
    /// <param name="ID">ID</param>
    /// <returns></returns>
    public CSTutorialAndLock GetUnLockData(string ID)
    {
        if (!m_TutorialAndLocData.ContainsKey(ID))
        {
            return null;
        }

        return m_TutorialAndLocData[ID];
    }

    /// <summary>
    /// 依值取得解資訊
    /// </summary>
    /// <param name="Value">解鎖值</param>
    /// <returns></returns>
    public CSTutorialAndLock GetUnLockDataByValue(int Value)
    {
        // Returns the first rule with the matching value in enumeration order, of any type, so a
        // level value and a chapter value that are equal can collide.
        foreach (KeyValuePair<string, CSTutorialAndLock> kv in m_TutorialAndLocData)
        {
            if (kv.Value.m_Value == Value)
                return kv.Value;
        }

        return null;
    }

    /// <summary>
    /// 取得章節解鎖列表
    /// </summary>
    /// <param name="ChapterID">章編號</param>
    /// <param name="UnLockData">已解鎖列表</param>
    /// <returns></returns>
    public ArrayList GetUnLockChapterData(int ChapterID, ArrayList UnLockData)
    {
        // With the lock system off the caller's list comes back unchanged.
        if (!CSSceneManager.s_instance.m_LockSystem)
        {
            return UnLockData;
        }

        foreach (KeyValuePair<string, CSTutorialAndLock> Data in m_TutorialAndLocData)
        {
            if (Data.Value.m_Type == TutorialAndLockType.Chapter)
            {
                if (Data.Value.m_Value == ChapterID)
                {
                    UnLockData.Add(Data.Value.m_ID);
                }
            }
        }

        return UnLockData;
    }

    /// <summary>
    /// 取得教學關閉結果
    /// </summary>
    /// <param name="TutorialAndLock">ID</param>
    /// <returns></returns>
    public bool GetLockResult(CSTutorialAndLock TutorialAndLock)
    {
        TutorialType Type = TutorialType.None;
        // Only these three ids map to tutorial types; every other id asks about TutorialType.None.
        if (TutorialAndLock.m_ID == "BattleButton")
        {
            Type = TutorialType.BattleButton;
        }
        else if (TutorialAndLock.m_ID == "BattleFree1")
        {
            Type = TutorialType.BattleFree1;
        }
        else if (TutorialAndLock.m_ID == "BattleAI")
        {
            Type = TutorialType.BattleAI;
        }
        else
        {
            Type = TutorialType.None;
        }

        return CSTutorialManager.Instance.CheckIsFinish((int)Type);
    }


    /// <summary>
    /// 讀取TutorialAndLock
    /// </summary>
    void LoadTutorialAndLockData()
    {
        // Each row becomes a rule keyed by its unique ID; the tutorial and notice flags are true
        // for any non-zero value.
        string _data = LoadTextData("TutorialAndLock");

        ParseTextData(_data, (fields) =>
        {
            CSTutorialAndLock tempTutorialAndLock = new CSTutorialAndLock();
            tempTutorialAndLock.m_ID = CSCommonFunctionScript.GetStringData(fields, (int)TutorialAndLockField.ID);  // 唯一ID
            tempTutorialAndLock.m_Explanation = CSCommonFunctionScript.GetStringData(fields, (int)TutorialAndLockField.Explanation);   // 暫時敘述
            tempTutorialAndLock.m_Type = (TutorialAndLockType)CSCommonFunctionScript.GetIntData(fields, (int)TutorialAndLockField.Type); // 類型
            tempTutorialAndLock.m_Value = CSCommonFunctionScript.GetIntData(fields, (int)TutorialAndLockField.Value); // 解鎖值
            if (CSCommonFunctionScript.GetIntData(fields, (int)TutorialAndLockField.TutorialOn) == 0) // 是否有教學
            {
                tempTutorialAndLock.m_HasTutorial = false;
            }
            else
            {
                tempTutorialAndLock.m_HasTutorial = true;
            }
            tempTutorialAndLock.m_LanguageKey = CSCommonFunctionScript.GetStringData(fields, (int)TutorialAndLockField.LanguageKey);  //語系Key
            tempTutorialAndLock.m_AtlasIndex = CSCommonFunctionScript.GetIntData(fields, (int)TutorialAndLockField.AtlasIndex); //圖集編號
            tempTutorialAndLock.m_SpriteName = CSCommonFunctionScript.GetStringData(fields, (int)TutorialAndLockField.SpriteName); //圖片名稱

            if (CSCommonFunctionScript.GetIntData(fields, (int)TutorialAndLockField.Notice) == 0) // 是否有提示
            {
                tempTutorialAndLock.m_HasNotice = false;
            }
            else
            {
                tempTutorialAndLock.m_HasNotice = true;
            }

            m_TutorialAndLocData.Add(tempTutorialAndLock.m_ID, tempTutorialAndLock);

            // 如果是玩家解鎖系統，同步改變角色的解鎖狀態
            string[] splts = tempTutorialAndLock.m_SpriteName.Split(new string[] { "head_" }, System.StringSplitOptions.None);
            if (splts.Length > 1)
            {
                RoleInfo roleInfo = instance.GetRoleInfoById(splts[1]);
                if (roleInfo != null)
                    roleInfo.m_unlockLevel = tempTutorialAndLock.m_Value;
            }


        });

        // An empty rule table marks the database as broken, the same way an empty skill table
        // does.
        if (m_TutorialAndLocData.Count == 0)
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "txt", "TutorialAndLock");
            }
            Debug.LogWarning("資料錯誤txt TutorialAndLock");
            s_IsDataError = true;
        }
    }

    /// <summary>
    /// 取得解鎖結果(狀態)
    /// </summary>
    /// <returns>True(不可使用) False(可使用)</returns>
    public bool GetLockResult(LockType Type, bool ShowLockMessage = false)
    {
        // Returns true only when the feature is locked; a disabled lock system, an enum name with
        // no rule, or a None rule all count as unlocked.
        if (!CSSceneManager.s_instance.m_LockSystem)
        {
            return false;
        }

        if (!m_TutorialAndLocData.ContainsKey(Type.ToString()))
        {
            return false;
        }

        CSTutorialAndLock TutorialAndLock = m_TutorialAndLocData[Type.ToString()];

        if (TutorialAndLock.m_Type == TutorialAndLockType.None)
        {
            return false;
        }

        if (TutorialAndLock.m_Type == TutorialAndLockType.Chapter)
        {
            ChapterInfo Chapter = instance.GetChapterInfoById(TutorialAndLock.m_Value);
            bool Result;
            // For normal chapters, a null hall record or a reached chapter level greater than the
            // rule value means unlocked. With rule value 3, ChapterLevel_General 4 unlocks and 3
            // stays locked. Dream chapters instead stay locked until the tutorial mapped by the
            // other GetLockResult overload is finished.
            if (Chapter.m_Type != CSChapterType.Dream)
            {
                if (CSDataCenter.m_PKHallRoad == null || CSDataCenter.m_PKHallRoad.ChapterLevel_General > TutorialAndLock.m_Value)
                {
                    Result = false;
                }
                else
                {
                    Result = true;
                }
            }
            else
            {
                Result = !GetLockResult(TutorialAndLock);
            }

            if (Result)
            {
                if (ShowLockMessage)
                {
                    // The message replaces "##" in the localized text with the chapter name
                    // wrapped in the message color code.
                    string ChapterMessage = Localization.Get("UnlockByChapter");
                    ChapterMessage = ChapterMessage.Replace("##", CSMessage.s_Color + " " + Chapter.m_Name + " [-]");
                    CSMessageDisplay.s_instance.OnMessageDisplay(ChapterMessage, 3f);
                }
            }

            return Result;
        }
        if (TutorialAndLock.m_Type == TutorialAndLockType.Level)
        {
            // Level rules lock only while a hall record exists and its LV is below the rule value;
            // a null hall record counts as unlocked.
            if (CSDataCenter.m_PKHallRoad != null && CSDataCenter.m_PKHallRoad.LV < TutorialAndLock.m_Value)
            {
                if (ShowLockMessage)
                {
                    string LiftData = Localization.Get("Gym Lv Req:");
                    string UnLockData = Localization.Get("Unlock");
                    string ReturnMessage = string.Format("{0} {1} {2}", LiftData, CSMessage.s_Color + TutorialAndLock.m_Value.ToString() + "[-]", UnLockData);
                    CSMessageDisplay.s_instance.OnMessageDisplay(ReturnMessage, 3f);
                }

                return true;
            }

            return false;
        }
        if (TutorialAndLock.m_Type == TutorialAndLockType.Mission)
        {
            // The rule value is used as the mission id; an unknown mission falls through to
            // unlocked.
            MissionInfo missionInfo = instance.GetMissionInfoById(TutorialAndLock.m_Value.ToString());
            if (missionInfo != null)
            {
                // A finished tutorial overrides the mission check: daily missions unlock after
                // FourMissState and story missions after OneMission.
                if (missionInfo.m_cycle == MissionCycleType.Daily)
                {
                    if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.FourMissState)) { return false; }
                }
                else if (missionInfo.m_cycle == MissionCycleType.Mission)
                {
                    if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.OneMission)) { return false; }
                }

                // The mission locks the feature while its state equals the enum's default value.
                if (missionInfo.m_State == default(MissionState))
                {
                    if (ShowLockMessage)
                    {
                        string MissionMessage = Localization.Get("UnlockByMission");
                        MissionMessage = MissionMessage.Replace("##", CSMessage.s_Color + " " + missionInfo.m_name + " [-]");
                        CSMessageDisplay.s_instance.OnMessageDisplay(MissionMessage, 3f);
                    }

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 設定功能鎖結果
    /// </summary>
    /// <returns>True(不可使用) False(可使用)</returns>
    public bool SetUnLockButten(GameObject GO, LockType Type)
    {
        // LockType.None returns at once and leaves the object's colors untouched.
        if (Type == LockType.None)
        {
            return false;
        }

        bool IsLock = GetLockResult(Type, false);
        // Locked features are tinted black and unlocked ones white, on the button's four color
        // states and on the sprite. GetComponentInChildren gives only the first match, so other
        // buttons or sprites under the object keep their colors.
        Color NewColor = IsLock ? Color.black : Color.white;

        UIButton Butten = GO.GetComponentInChildren<UIButton>();
        if (Butten != null)
        {
            Butten.defaultColor = NewColor;
            Butten.hover = NewColor;
            Butten.pressed = NewColor;
            Butten.disabledColor = NewColor;
        }

        UISprite Sprite = GO.GetComponentInChildren<UISprite>();
        if (Sprite != null)
        {
            Sprite.color = NewColor;
        }

        return IsLock;
    }

    /// <summary>
    /// 取得招式升級解鎖訊息
    /// </summary>
    public string GetLockSkillInfo()
    {
        // Returns an empty string when there is no Skill2 rule; otherwise the rule's value fills
        // the "##" placeholder of the localized text.
        string ReturnData = string.Empty;

        CSTutorialAndLock TutorialAndLock = GetUnLockData(LockType.Skill2.ToString());
        if (TutorialAndLock != null)
        {
            int PlayerLevel = 0;
            if (TutorialAndLock != null)
            {
                PlayerLevel = TutorialAndLock.m_Value;
            }

            ReturnData = Localization.Get("BoxhallMonthInfo");
            ReturnData = ReturnData.Replace("##", PlayerLevel.ToString());
        }

        return ReturnData;
    }


    #endregion

    #region Vip

    /// <summary>
    /// 取得VIP資訊
    /// </summary>
    /// <returns></returns>
    public CSVIP GetVipDataByLevel(int Level)
    {
        // Indexes the list directly; LoadVipData creates two entries, so only levels 0 and 1 exist
        // unless more are added elsewhere.
        return m_VipData[Level];
    }

    /// <summary>
    /// 讀取vip_info檔
    /// </summary>
    void LoadVipData()
    {
        string _data = LoadTextData("vip_info");

        // Both VIP objects are created before parsing, because every row writes one field into
        // each level.
        int VipLevel = 2;

        for (int i = 0; i < VipLevel; i++)
        {
            CSVIP VIP = new CSVIP();
            m_VipData.Add(VIP);
        }

        ParseTextData(_data, (fields) =>
        {
            for (int i = 0; i < VipLevel; i++)
            {
                CSVIP Data = m_VipData[i];

                // The type column picks which field the row fills, and level i reads column First
                // plus i; for example, a Stamina row fills m_BuyApTimes of level 0 from column
                // First and of level 1 from column First plus one. Unknown types are ignored.
                switch (CSCommonFunctionScript.GetIntData(fields, (int)VIPField.Type))
                {
                    case (int)VIPType.Stamina:  //體力購買
                        Data.m_BuyApTimes = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        break;

                    case (int)VIPType.Train:    //磨練購買
                        Data.m_BuyTrainingTimes = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        break;

                    case (int)VIPType.TrainMax: //磨練購買
                        Data.m_TrainingPointMax = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        break;

                    case (int)VIPType.PVP:      //pvp購買
                        Data.m_BuyPvpTimes = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        break;

                    case (int)VIPType.LevelRestart:      //一般關重新挑戰
                        Data.m_LevelRestartTimes = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        break;

                    case (int)VIPType.Skill:    //招式reset次數
                        Data.m_SkillAmount = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        // The starting reset count is saved separately so the current count can
                        // change while the loaded value is kept.
                        Data.m_InitSkillAmount = Data.m_SkillAmount;
                        break;

                    case (int)VIPType.ChangeCoin: //金幣、UE兌換
                        Data.m_ChangeCoinTimes = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        break;

                    case (int)VIPType.MissionID: //挑戦任務關卡多給的任務ID
                        Data.m_MissionID = CSCommonFunctionScript.GetStringData(fields, (int)VIPField.First + i);
                        break;

                    case (int)VIPType.EliteRestart: //菁英關重新挑戰
                        Data.m_EliteBattleRestartTimes = CSCommonFunctionScript.GetIntData(fields, (int)VIPField.First + i);
                        break;

                    default:
                        break;
                }
            }
        });
    }
    #endregion

    #region skill_level_up

    /// <summary>
    /// 讀取LevelUp技能所需花費
    /// </summary>
    void LoadLevelUpSkillCostData()
    {
        // Rows are grouped by the mode code in the first column, the same code
        // SkillEffect.m_LevelUpModeCode holds; each group keeps its rows in file order.
        string _data = LoadTextData("skill_growth_mode_info");

        ParseTextData(_data, (fields) =>
        {
            // 檢查欄位數
            if (fields.Length < 4)
            {
                Debug.Log("There are not enough fields in skill_lvup_mode_info");
                return;
            }

            string temp = fields[0].ToString();
            if (!m_LevelUpSkillCostTable.ContainsKey(temp))
            {
                m_LevelUpSkillCostTable.Add(temp, new List<LevelUpSkillCost>());
            }

            LevelUpSkillCost tempSkillPointCost = new LevelUpSkillCost();
            // The level, train point and coin columns must hold integers or int.Parse throws for
            // that row.
            tempSkillPointCost.m_Level = int.Parse(fields[(int)SkillLvUpCostField.lv].ToString());
            tempSkillPointCost.m_TrainPointRequire = int.Parse(fields[(int)SkillLvUpCostField.trainpoint].ToString());
            tempSkillPointCost.m_CoinRequire = int.Parse(fields[(int)SkillLvUpCostField.coin].ToString());

            m_LevelUpSkillCostTable[temp].Add(tempSkillPointCost);
        });

    }
    #endregion
}
