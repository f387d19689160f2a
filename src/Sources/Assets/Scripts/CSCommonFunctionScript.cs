/*
 * Static helpers for a Unity UI built on NGUI and HOTween. The first group walks Transform
 * hierarchies depth-first to find nodes, parents or components by name or type. The second turns
 * Unix timestamps and second counts into dates and display strings. Most of the rest build one
 * auto-killed HOTween tween per call from a TweenParms, with optional delay, ease, update type and
 * completion callback. The last group parses fields from split string arrays, sets NGUI sprites
 * and labels, re-binds shaders and clones animation prefabs.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSCommonFunctionScript : MonoBehaviour
{
	//在child階層搜尋
	public static Transform GetChildByEquals( 
	                                             Transform current, string childname )
	{
		//當前階層抓不到
		if (current == null) {
			return null;
		}
	    if (current.name.Equals (childname)) {
	            return current;
	    }
	    // Enumerating a Transform yields only its direct children; deeper levels are reached
	    // through the recursive call.
	    foreach (Transform child in current) {
			Transform result = GetChildByEquals(child , childname);
	            if (result!=null ) {
	                    return result;
	            }
	    }
        //找不到
	    return null;
	}
	//在child階層搜尋
	public static Transform GetChildByContains( 
	                                     Transform current, string childname )
	{
		if (current == null) {
			return null;
		}
		// Substring match, so an empty childname matches the starting transform at once, because
		// every string contains the empty string.
		if (current.name.Contains (childname)) {
			return current;
	    }
	    foreach (Transform child in current) {
			Transform result = GetChildByContains(child , childname);
	            if (result!=null ) {
	                    return result;
	            }
	    }
	    return null;
	}
	//往上尋找父階層(應用與button內含Icon)
	public static Transform GetParentByContains( 
	                                       Transform current, string parentname )
	{
	    if (current == null) {
	            return null;
	    }
	    // The starting transform is tested before its ancestors, so it can be its own result; the
	    // walk ends with null after the root, whose parent is null.
	    if (current.name.Contains (parentname)) {
	            return current;
	    }
		return GetParentByContains(current.parent , parentname);
	}
	//往上尋找父階層(應用與button內含Icon)
	public static Transform GetParentByEquals( 
	                                             Transform current, string parentname )
	{
	    if (current == null) {
	            return null;
	    }
	    if (current.name.Equals (parentname)) {
		            return current;
	    }
		return GetParentByEquals(current.parent , parentname);
	}
	//階層Layer設定
	public static void SetLayerRecursively( Transform current,int layer )
	{
	    //找不到
	    if (current == null) {
			return ;
	    }
        // The node's layer is set before its children's, covering the whole subtree including the
        // root.
        current.gameObject.layer = layer;
	    foreach (Transform child in current) {
	    	SetLayerRecursively(child , layer);
	    }
	}
    //時間戳轉換
    public static string TimeLongToYearMonthDay(long time)
    {
        // Treats time as seconds since 1970-01-01 and writes the date without zero padding, e.g.
        // 86400 gives "1970.1.2".
        DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(time);
        return d.Year.ToString() + "." + d.Month.ToString() + "." + d.Day.ToString();
    }
    // timestamp to time
    public static DateTime GetTime(long time)
    {
        DateTime st = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        st = st.AddSeconds(time);
        // A fixed seven-hour offset is added whatever the device's time zone, e.g. time 0 gives
        // 1970-01-01 07:00.
        return st.AddHours(7);
    }
    // timestamp to time
    public static DateTime GetTimeOfMilliseconds(long time)
    {
        DateTime st = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        st = st.AddMilliseconds(time);
        // Same as GetTime but the input counts milliseconds, e.g. 3600000 gives 1970-01-01 08:00.
        return st.AddHours(7);
    }
	//時間單位轉換
	public static string TimeLongToString(long time, int Count = 3)
	{
        string Text = string.Empty;
        TimeSpan t = TimeSpan.FromSeconds( time );
        // Count picks how many fields are shown; D2 pads to at least two digits. For 90061 s (1 d
        // 1 h 1 min 1 s): 4 gives "01:01:01:01", 3 gives "25:01:01" because days fold into hours,
        // 2 gives "01:01" with hours dropped. Any other Count returns the empty string.
        switch(Count)
        { 
            case 4:
                Text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}",  
                    t.Days,  
                    t.Hours,  
                    t.Minutes,  
                    t.Seconds);
                break;
 
            case 3:
                Text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                            t.Hours + t.Days * 24,  
                                            t.Minutes,  
                                            t.Seconds);
                break;
            case 2:
                Text = string.Format("{0:D2}:{1:D2}",  
                    t.Minutes,  
                    t.Seconds);
                break;

            // The format string has a placeholder only for minutes, so 125 s gives "02".
            case 1:
                Text = string.Format("{0:D2}",  
                    t.Minutes,
                    t.Seconds);
                break;

        }

		return Text;

	}
    //中文格式化時間特別抓出來
    public static string TimeLongToStringCht(long time)
    {
        TimeSpan t = TimeSpan.FromSeconds( time );
        // Fills the localized "RankTime_0" template: ## becomes days, @@ hours within the day
        // (0–23), $$ minutes; seconds are not shown.
        return Localization.Get("RankTime_0").Replace("##",String.Format("{0:D2}",t.Days))
                                              .Replace("@@",String.Format("{0:D2}",t.Hours)) 
                                              .Replace("$$",String.Format("{0:D2}",t.Minutes));


    }
	//時間轉換
	public static string TimeLongToShowString(long _Time)
	{
		string ShowTimeStr = string.Empty;
		long ShowTime = 0;

        //天*s

		ShowTime = _Time/(24*60*60);
		// Integer division picks the largest unit with a whole count above zero and truncates the
		// rest, e.g. 90000 s is 1 day and 7200 s is 2 hours.
		if(ShowTime > 0)//換算成day
		{
			ShowTimeStr = "PVP_Day";
		}
		else
		{
			//小時*s
			ShowTime = _Time/(60*60);
			if(ShowTime > 0)//換算成hour
			{
				ShowTimeStr = "PVP_Hour";
			}
			else//換算成min
			{
				ShowTimeStr = "PVP_Min";
				ShowTime = _Time/(60);
				if(ShowTime <= 0)
				{
					// Values under a minute, including zero and negative input, are shown as 1
					// minute.
					ShowTime = 1;
				}
			}
		}
        // The chosen localized unit text has its ## replaced by the count.
        return Localization.Get(ShowTimeStr).Replace("##", ShowTime.ToString());
	}
	//Scale Up 2 NormalValue
	public static void ScaleUpToNormal(Transform obj , float blendingtime , float scale , EaseType type , TweenDelegate.TweenCallback tc = null){

		// The current scale is recorded as the tween's end value before the object is resized.
		Vector3 InitScale = obj.localScale;

		TweenParms Parms = new TweenParms();
		Parms.AutoKill(true);
        //Scale Up 2 NormalValue
        Parms.Prop ("localScale" , InitScale );
		Parms.Ease (type);

		if(tc != null){
			Parms.OnComplete(tc);
		}

		HOTween.To (obj , blendingtime , Parms );

        // The object is set to InitScale * scale only after the tween is created, so it animates
        // back to the recorded size; e.g. InitScale (1,1,1) with scale 0.5 starts at
        // (0.5,0.5,0.5).
        obj.localScale = InitScale * scale ;
	}

	//Normal Value 2 Scale
	public static void ZeroToNormal(Transform obj , float blendingtime , EaseType type , TweenDelegate.TweenCallback tc = null , float delay = 0f)
	{

		// Same pattern as ScaleUpToNormal: the current scale is the target, and after the tween is
		// created the object is collapsed to zero, with an optional delay before it grows.
		Vector3 InitScale = obj.localScale;

		TweenParms Parms = new TweenParms();
		Parms.AutoKill(true);
		Parms.Prop ("localScale" , InitScale );
		Parms.Ease (type);
		Parms.Delay (delay);

		if(tc != null){
			Parms.OnComplete(tc);
		}

		HOTween.To (obj , blendingtime , Parms );

		obj.localScale = new Vector3(0f , 0f , 0f);

	}
    //尋找子類元件
    public static Component GetCompomentDownward(Transform trans, System.Type type)
    {
        // Depth-first search for a component of the given type, checking the transform itself
        // before its children; null when nothing in the subtree has one.
        Component result = null;

        //沒有此物件
        if (trans == null)
        {
            return result;
        }

        result = trans.GetComponent(type);
        if (result != null)
        {
            return result;
        }

        //子物件
        foreach (Transform child in trans)
        {
            result = GetCompomentDownward(child, type);
            if (result != null)
            {
                return result;
            }
        }

        //沒找到
        return null;
    }
    //晃動物件
    public static void Shake(Transform obj, float time, Vector3 dir,
                        float shakeAmplitude = 0.1f, float shakePeriod = 0.12f, 
                        TweenDelegate.TweenCallback tc = null, float delay = 0f, EaseType type = EaseType.Linear)
    {
        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        Parms.Delay(delay);
        Parms.Ease(type);
        // dir is passed as the localPosition value for HOTween.Shake, which uses shakeAmplitude
        // and shakePeriod to oscillate the transform.
        Parms.Prop("localPosition", dir);

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.Shake(obj, time, Parms, shakeAmplitude , shakePeriod );
    }

    //擴大縮小至
    public static void ScaleBlendingToValue(UnityEngine.Object obj, float blendingtime, float scalevalue,
                                             TweenDelegate.TweenCallback tc = null, float delay = 0f)
    {

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        // Tweens a member named "scale", so obj must expose a float member with that name; the
        // ease is fixed to EaseOutSine.
        Parms.Prop("scale", scalevalue);
        Parms.Ease(EaseType.EaseOutSine);
        Parms.Delay(delay);

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //AlphaAndScale 為了DrawCard彈出時間額外加入的Function
    public static void AlphaAndScale(UIRect panel, float InitAlpha, float InitScale, float BlendingTime)
    {
        // Each channel is animated only when its start value differs from 1. The start value is
        // applied first, then tweened to 1: alpha with EaseOutSine and scale linearly. No callback
        // is attached.
        if (InitAlpha != 1f)
        {
            panel.alpha = InitAlpha;
            AlphaBlending(panel, BlendingTime, 1f, null, 0f, EaseType.EaseOutSine);
        }

        if (InitScale != 1f)
        {
            panel.transform.localScale = new Vector3(InitScale, InitScale, InitScale);
            LocalScaleTo(panel.transform, new Vector3(1f, 1f, 1f), BlendingTime, EaseType.Linear);
        }
    }

    /// <summary>
    /// Like the overload above, but with a delay, a scale ease and a callback. The callback is
    /// attached only to the scale tween, so it never fires when InitScale is 1.
    /// </summary>
    public static void AlphaAndScale(UIRect panel, float InitAlpha , float InitScale , float BlendingTime , EaseType type , TweenDelegate.TweenCallback tc = null, float delay = 0f)
    {

        if (InitAlpha != 1f)
        {
            panel.alpha = InitAlpha;
            AlphaBlending(panel, BlendingTime, 1f, null , delay , EaseType.EaseOutSine );
        }

        if (InitScale != 1f)
        {
            panel.transform.localScale = new Vector3(InitScale, InitScale, InitScale);
            LocalScaleTo(panel.transform, new Vector3(1f, 1f, 1f), BlendingTime, type , tc , delay );
        }

    }

    //Alpha滲入
    public static void AlphaBlending(UnityEngine.Object obj, float blendingtime, float AlphaValue,
                                    TweenDelegate.TweenCallback tc = null, float delay = 0f, EaseType _EaseType = EaseType.EaseOutSine, UpdateType updateType = UpdateType.Update)
    {

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        // Works on any object with a float "alpha" member, such as NGUI's UIRect.
        Parms.Prop("alpha", AlphaValue);
        Parms.Ease(_EaseType);
        Parms.Delay(delay);
        Parms.UpdateType(updateType);

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //Scale Blending To One
    public static void BlendingToOne(UnityEngine.Object obj, string varname, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0f)
    {
        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        // varname names any float member of obj; the tween ends at 1.
        Parms.Prop(varname, 1f);
        Parms.Ease(type);
        Parms.Delay(delay);

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //Scale Blending To Zero
    public static void BlendingToZero(UnityEngine.Object obj, string varname, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0f)
    {
        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        // Same as BlendingToOne but the named float member ends at 0.
        Parms.Prop(varname, 0f);
        Parms.Ease(type);
        Parms.Delay(delay);

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //響應相對位置移動
    public static void LocalMoveTo(Transform obj, Vector3 position, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0f, UpdateType updateType = UpdateType.Update)
    {

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        Parms.UpdateType(updateType);
        // The target is a local position relative to the parent, not a world position.
        Parms.Prop("localPosition", position);
        Parms.Ease(type);
        Parms.Delay(delay);

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //旋轉到
    public static void LocalRotateTo(Transform obj, Vector3 vectRotate, float duration)
    {
        // The true argument makes vectRotate relative, so it is added to the current rotation.
        // Time-scale-independent updates keep it turning while Time.timeScale is 0.
        HOTween.To(obj, duration, new TweenParms().Prop("rotation", vectRotate, true).UpdateType(UpdateType.TimeScaleIndependentUpdate) );
    }

    public static void LocalRotateTo(Transform obj, Vector3 rotate, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0f , bool noscale = false)
    {

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        // Absolute rotation target; noscale switches to time-scale-independent updates.
        Parms.Prop("rotation", rotate);
        Parms.Ease(type);
        Parms.Delay(delay);

        if (noscale)
        {
            Parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        }

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //放大縮小到
    public static void LocalScaleTo(Transform obj, Vector3 scale, float blendingtime, EaseType type = EaseType.EaseOutSine, TweenDelegate.TweenCallback callback = null, float delay = 0f , bool noscale = false , UpdateType updateType = UpdateType.Update )
    {

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        Parms.Prop("localScale", scale);
        Parms.Ease(type);
        Parms.Delay(delay);
        Parms.UpdateType( updateType );

        if (noscale)
        {
            // This call runs after the updateType call, so noscale = true overrides whatever
            // updateType was passed.
            Parms.UpdateType( UpdateType.TimeScaleIndependentUpdate );
        }

        if (callback != null)
        {
            Parms.OnComplete(callback);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //顏色變化 
    public static void ColorTo(UnityEngine.Object obj, Color color, float blendingtime, EaseType type = EaseType.EaseOutSine, TweenDelegate.TweenCallback tc = null, float delayTime = 0f , bool noscale = false )
    {

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        // obj must expose a Color member named "color".
        Parms.Prop("color", color);
        Parms.Ease(type);
        Parms.Delay(delayTime);

        if (noscale)
        {
            Parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        }

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    //顏色變化 
    public static void FontColorTo(UnityEngine.Object obj, Color color , Color effcolor, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0f)
    {

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        Parms.Prop("color", color);
        // Both colors share one tween, so they change with the same duration, ease and delay; obj
        // needs both a "color" and an "effectColor" member.
        Parms.Prop("effectColor", effcolor);
        Parms.Ease(type);
        Parms.Delay(delay);

        if (tc != null)
        {
            Parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, Parms);
    }

    public static void DoAddEffect(UILabel obj)
    {
        float blendingtime = 0.3f;
        float ScaleValue = 1.5f;

        TweenParms Parms = new TweenParms();
        Parms.AutoKill(true);
        // The target is an absolute (1.5, 1.5, 1) scale, not relative to the label's current
        // scale.
        Parms.Prop("localScale", new Vector3(ScaleValue, ScaleValue, 1f));
        Parms.Ease(EaseType.EaseOutQuad);

        // Two loops with YoyoInverse play out and then back, so the label returns to its start
        // scale after 2 × 0.3 s.
        Parms.Loops(2, LoopType.YoyoInverse);

        HOTween.To(obj.transform, blendingtime, Parms);
    }

    //限制角度
    public static float ClampAngle(float angle, float min = -360f, float max = 360f)
    {
        // Only one turn is unwrapped before clamping: -400 becomes -40 and 400 becomes 40, but 800
        // becomes 440 and is then clamped to max.
        angle = angle < -360F ? angle + 360F : angle;
        angle = angle > 360F ? angle - 360F : angle;
        angle = Mathf.Clamp(angle, min, max);
        return angle;
    }

    //取出Data[Index]使用Int.Parse轉換為Int->在逆向轉成Int型態
    public static int GetIntData(string[] data, int index, string Error = "")
    {
        // Int32.MaxValue marks both an index past the end and unparseable text, so callers must
        // test for it. A negative index is not caught and throws when data[index] is read.
        if (index >= data.Length)
        {
            return Int32.MaxValue;
        }

        //直接轉換
        int result = 0;
        if (Int32.TryParse(data[index], out result))
        {
            return result;
        }
        else//轉換失敗
        {
            //產生錯誤Log
            if (Error != string.Empty && Error != null)
            {
                Debug.Log(Error  + ":" + data[index]);
            }
            return Int32.MaxValue;
        }
    }

    //取出Data[Index]
    public static string GetStringData(string[] data, int index)
    {
        if (index >= data.Length)
        {
            // An index past the end gives an empty string instead of throwing.
            return string.Empty;
        }

        return data[index];
    }

    //取出Data[Index]使用float.Parse轉換為Float
    public static float GetFloatData(string[] data, int index)
    {
        if (index >= data.Length)
        {
            // Single.MaxValue serves as the error value here, as Int32.MaxValue does in
            // GetIntData.
            return Single.MaxValue;
        }

        //直接轉換
        float result = 0;
        if (Single.TryParse(data[index], out result))
        {
            return result;
        }
        else//轉換失敗
        {
            return Single.MaxValue;
        }
    }

    /// 顯示Sprite
    public static void SetSprite(UISprite Sprite, string Name)
    {
        if (Sprite == null)
        {
            return;
        }
        Sprite.spriteName = Name;
        //修正寬高
        if (Sprite.GetAtlasSprite() != null)
        {
            // The widget takes the atlas sprite's pixel size; if the name is not in the atlas, the
            // name is still set and the size is left as it was.
            Sprite.width = Sprite.GetAtlasSprite().width;
            Sprite.height = Sprite.GetAtlasSprite().height;
        }
    }

    //取得GMT時間
    public static long GetGMTInMS()
    {
        DateTime utc = System.TimeZone.CurrentTimeZone.ToUniversalTime(DateTime.Now.ToUniversalTime());
        DateTime dt = new DateTime(1970, 1, 1,0,0,0, System.DateTimeKind.Utc);
        // Milliseconds since the Unix epoch in UTC.
        return (long)(utc - dt).TotalMilliseconds;
    }

    public static void ShakePhone()
    {
    }

    public static void SetNumber(UISprite[] RankNumber, int _Rank, string Text = "UI00_NumT2_", bool IsMakePixelPerfect = false)
    {
        // All digit sprites are hidden first, so digits from an earlier longer number do not stay
        // visible.
        foreach (UISprite sprite in RankNumber)
        {
            sprite.gameObject.SetActive(false);
        }

        if (_Rank > 99999)
        {
            _Rank = 99999;
        }
        _Rank = _Rank % 100000;

        // Digits are written least significant first, e.g. 305 puts 5 in RankNumber[0], 0 in [1]
        // and 3 in [2]. Zero or a negative rank shows nothing. The array needs one sprite per
        // digit, up to five.
        int t = 0;
        while (_Rank > 0)
        {
            int sale = _Rank % 10;
            RankNumber[t].gameObject.SetActive(true);
            RankNumber[t].spriteName = Text + sale;
            if (IsMakePixelPerfect)
            {
                RankNumber[t].MakePixelPerfect();
            }
            _Rank = _Rank / 10;
            t++;
        }
    }

    public static void SetCrownIcon(UISprite CrownIcon, UISprite RankIcon, int _Rank)
    {
        // Both icons are shown only for ranks 1–3; for other ranks they are hidden and their
        // sprite names stay unchanged.
        CrownIcon.gameObject.SetActive(_Rank <= 3 && _Rank > 0);
        RankIcon.gameObject.SetActive(_Rank <= 3 && _Rank > 0);
        switch (_Rank)
        {
            case 1:
                CrownIcon.spriteName = "crown_01";
                RankIcon.spriteName = "Rank_1st";
                break;
            case 2:
                CrownIcon.spriteName = "crown_02";
                RankIcon.spriteName = "Rank_2nd";
                break;
            case 3:
                CrownIcon.spriteName = "crown_03";
                RankIcon.spriteName = "Rank_3rd";
                break;
        }
    }
    //重新綁定shader
    public static void ReSetShader(GameObject go)
    {
        // Each material's shader is swapped for the one Shader.Find returns for the same name.
        SkinnedMeshRenderer[] skms = go.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (skms.Length == 0)
        {
            skms = go.GetComponents<SkinnedMeshRenderer>();
        }
        foreach (SkinnedMeshRenderer skm in skms)
        {
            foreach (Material temp in skm.materials)
            {
                var newShader = Shader.Find(temp.shader.name);
                temp.shader = newShader;
            }
        }

        MeshRenderer[] MeshR = go.GetComponentsInChildren<MeshRenderer>();
        if (MeshR.Length == 0)
        {
            MeshR = go.GetComponents<MeshRenderer>();
        }
        foreach (MeshRenderer mesh in MeshR)
        {
            foreach (Material temp in mesh.materials)
            {
                var newShader = Shader.Find(temp.shader.name);
                temp.shader = newShader;
            }
        }
    }
    //取得版本
    public static string GetVersion(bool IsShowName)
    {
        // Builds "v" + scene version + "(asset version)" and can append the network name with no
        // separator, e.g. "v1.0(5)" followed by the name.
        string version = "v" + CSSceneManager.s_instance.m_Version;
        version += "(" + AssetLoader.instance.GetVersion().ToString() + ")";
        if (IsShowName && CSNetworkManager.s_NowNetwork != null)
        {
            version += CSNetworkManager.s_NowNetwork.m_Name;
        }

        return version;
    }

    //自動搜尋sprite icon Name 自動set sprite
    public static void SetSpriteIconAuto(UISprite sprite, string IconName)
    {
        if (sprite == null)
        {
            return;
        }

        // An empty or null name clears the sprite and keeps its current atlas.
        if (IconName == null || IconName == string.Empty)//sprite不能為黑
        {
            sprite.spriteName = string.Empty;
            return;
        }

        UIAtlas AtlasTarget = null;
        // The first atlas that contains the name wins, and the atlas is swapped only when one is
        // found.
        foreach (KeyValuePair<string, UIAtlas> atlass in CSDataManager.s_instance.GetAllAtlas())
        {
            //找到Icon
            if (atlass.Value.GetSprite(IconName) != null)
            {
                AtlasTarget = atlass.Value;
                break;
            }
        }

        //檢查AtlasTarget是否為null
        if (AtlasTarget != null)
        {
            sprite.atlas = AtlasTarget;
            sprite.spriteName = IconName;
        }
        else//沒找到Icon
        {
            // When no atlas has the icon, the name is cleared and the previous atlas stays
            // assigned.
            sprite.spriteName = string.Empty;
        }
        return;
    }
    public static void SetItemName(UILabel Text, string Name, Color InitColor)
    {
        string NewName = Name;
        // A name holding '[' carries NGUI color codes. The label tint is set to white and
        // InitColor is written as a leading code, so the name's own codes take effect from where
        // they appear.
        if (NewName.Contains("["))
        {
            Text.color = Color.white;
            NewName = CSColor.GetBBCode(InitColor) + NewName;
        }
        else
        {
            Text.color = InitColor;
        }
        Text.text = NewName;
    }

    /// <summary>
    /// Clones the prefab under attach and, if the clone has an Animation, hands it to a
    /// CSEffect_Animation on the same object when one exists.
    /// </summary>
    public static void InstantiateUIAnimation(CSPlayEffect attach, GameObject clone, bool autoplay = true)
    {
        //檢查attach是否為null
        if (attach == null)
        {
            return;
        }

        //檢查clone是否為null
        if (clone == null)
        {
            return;
        }

        //clone實體化
        Animation clonecom = InstAndReturn(attach.gameObject, clone, autoplay);

        //判斷是否有控制animation
        if (clonecom != null)
        {
            CSEffect_Animation effcom = attach.GetComponent<CSEffect_Animation>();
            if (effcom != null)
            {
                effcom.m_Animation = clonecom;
            }
        }
    }

    /// <summary>
    /// Same as the CSPlayEffect overload, but the Animation is stored directly on the given
    /// CSEffect_Animation.
    /// </summary>
    public static void InstantiateUIAnimation(CSEffect_Animation attach, GameObject clone, bool autoplay = true)
    {

        //檢查attach是否為null
        if (attach == null)
        {
            return;
        }

        //檢查clone是否為null
        if (clone == null)
        {
            return;
        }

        //clone實體化
        Animation clonecom = InstAndReturn(attach.gameObject, clone, autoplay);

        //判斷是否有控制animation
        if (clonecom != null)
        {
            attach.m_Animation = clonecom;
        }
    }

    public static Animation InstAndReturn(GameObject attach, GameObject clone, bool autoplay = true)
    {
        // The clone is created at the world origin, then parented to attach with local position
        // zero and scale one; its rotation is not reset to local identity.
        GameObject GOClone = (GameObject)GameObject.Instantiate(clone, new Vector3(0, 0, 0), Quaternion.identity);
        if (GOClone != null)
        {
            GOClone.transform.parent = attach.transform;
            GOClone.transform.localPosition = new Vector3(0, 0, 0);
            GOClone.transform.localScale = new Vector3(1, 1, 1);
        }

        //讀取animation
        Animation CS_Animation = GOClone.GetComponent<Animation>();

        //判斷是否自動撥放
        if (CS_Animation != null)
        {
            // The autoplay flag is copied to playAutomatically on the clone's Animation.
            CS_Animation.playAutomatically = autoplay;
        }

        return CS_Animation;
    }

    //補上斜線
    public static string CheckURL(string URL)
    {
        // Empty input is returned as is; otherwise a single trailing slash is ensured, e.g. "a/b"
        // becomes "a/b/" and "a/b/" is unchanged.
        if (URL.Length == 0)
        {
            return URL;
        }

        if (URL.Substring(URL.Length - 1) != @"/")
        {
            URL += @"/";
        }

        return URL;
    }
}
