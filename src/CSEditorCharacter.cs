/*
 * Applies the NPC appearance and animation stored in CSEditorData.m_NpcInfo to an avatar. Each
 * change method looks up a data record by name and has CSEditorAvatar swap or attach the model. It
 * then writes the chosen id or name back into m_NpcInfo so the stored record matches what is
 * shown. OnChange_Avatar replays every stored choice to rebuild the whole look. While headgear is
 * set, hair and decoration changes only update their stored ids. Awake fetches the avatar
 * component and Start caches the singletons, so change methods must run after Start.
 */
using UnityEngine;

public class CSEditorCharacter : MonoBehaviour {
	
	public static CSEditorCharacter s_instance;
	
	private CSEditorAvatar m_CSEditorAvatar       = null;
	private CSEditorManager m_CSEditorManager     = null;
	private CSEditorData m_CSEditorData           = null;
	private CSEditorUIInfo m_CSEditorUIInfo       = null;
	
	public Animator m_AnimatorBody;
	public Animator m_AnimatorFace;
	/// <summary>
	/// OnChangeAction_Type indexes this array directly, so the type value must be a valid index.
	/// </summary>
	public RuntimeAnimatorController[] m_AnimatorController;
	/// <summary>
	/// Decides whether OnChangeAction_Body plays a state by name (Old) or sets a bool parameter of
	/// that name.
	/// </summary>
	public Editor_ActionType m_ActionType;
	
	void Awake(){
		
		s_instance = this;
		
		m_CSEditorAvatar = this.GetComponent<CSEditorAvatar>();
	}
	
	/// <summary>
	/// Puts a fixed body model on the avatar. It depends on the avatar component fetched in Awake.
	/// </summary>
	public void init(){
		
		m_CSEditorAvatar.ChangePart(EDITOR_PART.BODY, "CH00B000");
	} 
	
	void Start () {
	
		m_CSEditorData    = CSEditorData.s_instance;
		m_CSEditorManager = CSEditorManager.s_instance;
		m_CSEditorUIInfo  = CSEditorUIInfo.s_instance;
	}

	void Update () {
	
	}
	
	/// <summary>
	/// Hair and decoration are applied before headgear. The final headgear call then re-checks
	/// whether they should be visible, based on the stored headgear id.
	/// </summary>
	public void OnChange_Avatar(){
		
		this.OnChange_Equip(EDITOR_PART.HAIR, m_CSEditorData.m_NpcInfo.m_EquipHair, 0);
		this.OnChange_Equip(EDITOR_PART.BIKINI, m_CSEditorData.m_NpcInfo.m_EquipBikini, 0);
		this.OnChange_Equip(EDITOR_PART.GLOVE, m_CSEditorData.m_NpcInfo.m_EquipGlove, 0);
		this.OnChange_Equip(EDITOR_PART.WAIST, m_CSEditorData.m_NpcInfo.m_EquipWaist, 0);
		this.OnChange_Equip(EDITOR_PART.SHOES, m_CSEditorData.m_NpcInfo.m_EquipShose, 0);
		this.OnChange_Equip(EDITOR_PART.DECORATION, m_CSEditorData.m_NpcInfo.m_EquipDecoraction, 0);
		this.OnChange_Equip(EDITOR_PART.HEADGEAR, m_CSEditorData.m_NpcInfo.m_EquipHeadgear, 0);
		
		this.OnChange_Breast(m_CSEditorData.m_NpcInfo.m_BodyBreast);
		this.OnChange_Face(m_CSEditorData.m_NpcInfo.m_BodyFace);
		this.OnChange_Skin(m_CSEditorData.m_NpcInfo.m_BodySkin);
	}
	
	public void OnChange_Equip(EDITOR_PART part, string name, int state = 0){
		
		// If the lookup finds nothing, modelString stays empty and the matching stored id is
		// cleared below, so an unknown name removes that part.
		CSEditorData_Equip m_Equip = m_CSEditorData.OnGetEquip(part, name);
		string modelString = string.Empty;
		
		if( m_Equip != null ){

			// The model name is the record's model plus a suffix from ComputeStateModel; every
			// call in this class passes state 0.
			modelString = m_Equip.m_Model + CSEditorModelState.ComputeStateModel(state);			
		}
		
		switch(part){
			
			case EDITOR_PART.HEADGEAR :
			// The headgear id is stored before the check below, so hair and decoration react to
			// the new value.
			m_CSEditorAvatar.AttachPart(EDITOR_PART.HEADGEAR, modelString);	
			if( m_Equip != null ){
				
				m_CSEditorData.m_NpcInfo.m_EquipHeadgear = m_Equip.m_Id;
			}
			else{

				m_CSEditorData.m_NpcInfo.m_EquipHeadgear = string.Empty;
			}
			
			// With headgear on, hair and decoration are looked up with empty names. Their stored
			// ids are left intact, so removing the headgear brings them back through this same
			// path.
			string hair = string.Empty, decoration = string.Empty;
			
			if( string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipHeadgear) ){
				
				hair = m_CSEditorData.m_NpcInfo.m_EquipHair;
				decoration = m_CSEditorData.m_NpcInfo.m_EquipDecoraction;
			}
			
			m_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.HAIR, hair);
			if(m_Equip != null){
				
				// This restore uses the plain model name, without the state suffix.
				m_CSEditorAvatar.ChangePart(EDITOR_PART.HAIR, m_Equip.m_Model);
			}
			else{
				m_CSEditorAvatar.ChangePart(EDITOR_PART.HAIR, null);
			}
			
			m_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.DECORATION, decoration);
			if(m_Equip != null){
				
				m_CSEditorAvatar.AttachPart(EDITOR_PART.DECORATION, m_Equip.m_Model);
			}
			else{
				m_CSEditorAvatar.AttachPart(EDITOR_PART.DECORATION, null);
			}

			break;
			case EDITOR_PART.DECORATION :
			// The decoration is shown only when no headgear is stored, but its id is recorded
			// either way.
			if( m_CSEditorData.m_NpcInfo.m_EquipHeadgear == string.Empty ){
				
				m_CSEditorAvatar.AttachPart(part, modelString);
			}
			
			if( m_Equip != null ){
				
				m_CSEditorData.m_NpcInfo.m_EquipDecoraction = m_Equip.m_Id;
			}
			else{
				
				m_CSEditorData.m_NpcInfo.m_EquipDecoraction = string.Empty;
			}
			break;

			case EDITOR_PART.HAIR :
			// Like decoration, hair is shown only when no headgear is stored, but its id is
			// recorded either way.
			if( m_CSEditorData.m_NpcInfo.m_EquipHeadgear == string.Empty ){
				
				m_CSEditorAvatar.ChangePart(part, modelString);
			}
			
			if( m_Equip != null ){
				
				m_CSEditorData.m_NpcInfo.m_EquipHair = m_Equip.m_Id;
			}
			else{
				
				m_CSEditorData.m_NpcInfo.m_EquipHair = string.Empty;
			}
			break;
			
			case EDITOR_PART.WAIST :
			m_CSEditorAvatar.AttachPart(part, modelString);	
			if( m_Equip != null ){
				
				m_CSEditorData.m_NpcInfo.m_EquipWaist = m_Equip.m_Id;
			}
			else{
				
				m_CSEditorData.m_NpcInfo.m_EquipWaist = string.Empty;
			}	
			break;
			
			case EDITOR_PART.BIKINI :
			m_CSEditorAvatar.ChangePart(part, modelString);		
			if( m_Equip != null ){
				
				m_CSEditorData.m_NpcInfo.m_EquipBikini = m_Equip.m_Id;
			}
			else{
				
				m_CSEditorData.m_NpcInfo.m_EquipBikini = string.Empty;
			}
			break;
			
			case EDITOR_PART.GLOVE :
			m_CSEditorAvatar.ChangePart(part, modelString);
			if( m_Equip != null ){
				
				m_CSEditorData.m_NpcInfo.m_EquipGlove = m_Equip.m_Id;
			}
			else{
				
				m_CSEditorData.m_NpcInfo.m_EquipGlove = string.Empty;
			}
			break;
			
			case EDITOR_PART.SHOES :
			m_CSEditorAvatar.ChangePart(part, modelString);		
			if( m_Equip != null ){
				
				m_CSEditorData.m_NpcInfo.m_EquipShose = m_Equip.m_Id;
			}
			else{
				
				m_CSEditorData.m_NpcInfo.m_EquipShose = string.Empty;
			}
			break;
		}
	}
	
	
	public void OnChange_Face(string name){
		
		CSEditorData_Face m_Face = m_CSEditorData.OnGetFace(name);
		if( m_Face != null ){
			
			// OnCallbackFace receives the attached object and takes its Animator for the facial
			// methods below.
			m_CSEditorAvatar.AttachPart(EDITOR_PART.FACE, m_Face.m_Model, OnCallbackFace);	
		}
		else{
			m_CSEditorAvatar.AttachPart(EDITOR_PART.FACE, null);
		}
		
		// The name is stored even when the lookup fails. The stored skin and facial animation are
		// then reapplied.
		m_CSEditorData.m_NpcInfo.m_BodyFace = name;
		this.OnChange_Skin(m_CSEditorData.m_NpcInfo.m_BodySkin);
		
		// The Old version replays stored clip names. Other versions parse stored parameter strings
		// with int.Parse, so "3" becomes 3, while non-numeric text throws.
		switch(CSEditorManager.s_instance.m_Editor_Version){
			case Editor_Ver.Old :
			this.OnChangeAction_Face(m_CSEditorData.m_NpcInfo.m_ActionFaceClip);
			this.OnChangeEmoticons(m_CSEditorData.m_NpcInfo.m_EmoticonsClip);
			break;
			default :
			this.OnChangeAction_Face(int.Parse(m_CSEditorData.m_NpcInfo.m_ActionFaceParm));
			this.OnChangeEmoticons(int.Parse(m_CSEditorData.m_NpcInfo.m_EmoticonsParm));
			break;
		}
	}
	
	private void OnCallbackFace(GameObject obj){
		
		if( obj != null ){
			
			m_AnimatorFace = obj.GetComponent<Animator>();
		}
	}
	
	public void OnChange_Breast(string name){
		
		CSEditorData_Size m_Size = m_CSEditorData.OnGetSize(name);
		if( m_Size != null ){
			
			// Size slots map as index 1 = L, 0 = M, 2 = S, 3 = SS. If the lookup fails, sizes stay
			// unchanged but the name is still stored.
			m_CSEditorAvatar.ChangeBreastSize(1, m_Size.L);
			m_CSEditorAvatar.ChangeBreastSize(0, m_Size.M);
			m_CSEditorAvatar.ChangeBreastSize(2, m_Size.S);
			m_CSEditorAvatar.ChangeBreastSize(3, m_Size.SS);
		}
		
		m_CSEditorData.m_NpcInfo.m_BodyBreast = name;
	}
	
	public void OnChange_Skin(string name){
		
		CSEditorData_Color m_Color = m_CSEditorData.OnGetColor(name);
		if( m_Color != null ){
			
			// Converts 0..255 byte channels to 0..1 with alpha left at 1. For example, R 255 and G
			// 128 become 1.0 and about 0.502.
			Color body = new Color(m_Color.R/255f,m_Color.G/255f,m_Color.B/255f);
			m_CSEditorAvatar.ChangeSkinColor(body);
		}
		
		m_CSEditorData.m_NpcInfo.m_BodySkin = name;
	}

	public void OnChangeAction_Face(string clipName){
		
		// An empty clip name is ignored and nothing is stored. Otherwise the clip plays and is
		// recorded when it differs.
		if( !string.IsNullOrEmpty(clipName) ){

			m_AnimatorFace.Play(Animator.StringToHash(clipName));

			if( m_CSEditorData.m_NpcInfo.m_ActionFaceClip != clipName ){

				m_CSEditorData.m_NpcInfo.m_ActionFaceClip = clipName;
			}
		}
	}

	public void OnChangeAction_Face(int parm){
		
		// The value is stored as a string so OnChange_Face can later parse it back with int.Parse.
		m_AnimatorFace.SetInteger("ComicFcial", parm);

		if( m_CSEditorData.m_NpcInfo.m_ActionFaceParm != parm.ToString() ){
			
			m_CSEditorData.m_NpcInfo.m_ActionFaceParm = parm.ToString();
		}
	}
	
	public void OnChangeEmoticons(string clipName){
		
		if( !string.IsNullOrEmpty(clipName) ){

			m_AnimatorFace.Play(Animator.StringToHash(clipName));

			if( m_CSEditorData.m_NpcInfo.m_EmoticonsClip != clipName ){
				
				m_CSEditorData.m_NpcInfo.m_EmoticonsClip = clipName;
			}
		}
	}

	public void OnChangeEmoticons(int parm){

		// Uses the same string storage as the facial action, read back by OnChange_Face.
		m_AnimatorFace.SetInteger("Facial_SP_effect", parm);

		if( m_CSEditorData.m_NpcInfo.m_EmoticonsParm != parm.ToString() ){
			
			m_CSEditorData.m_NpcInfo.m_EmoticonsParm = parm.ToString();
		}
	}
	
	public void OnChangeAction_Body(string clip_parm){
		
		// Old plays the state by its hash. Otherwise the named bool is set to true, and nothing
		// here resets it.
		if( m_ActionType == Editor_ActionType.Old ){
			
			m_AnimatorBody.Play(Animator.StringToHash(clip_parm));
		}
		else{
			
			m_AnimatorBody.SetBool(clip_parm, true);
		}
		
		if( m_CSEditorData.m_NpcInfo.m_ActionBody != clip_parm ){
			
			m_CSEditorData.m_NpcInfo.m_ActionBody = clip_parm;
		}
	}
	
	public void OnChangeAction_Type(int type){
		
		// Swaps the whole body controller, replacing whatever state the previous controller held.
		m_AnimatorBody.runtimeAnimatorController = m_AnimatorController[type];
	}
	
	private void OnStart(){
		
	}

	private void OnHit(string _EffectObj){
		
		
	}
	
	private void OnFinish(string _state){
		
		
	}
	
	private void OnEnter(){
		
		
	}
	
	private void OnEffectObj(string _EffectObj){
		
		
	}
	
	private void OnClearTrail(string _state){
		
		
	}
	
	private void OnEffectAudio(string _EffectAudio){
		
	}
	
	private void OnRoleAudio(string _RoleAudio){
		
	}
	
	private void OnActionForSkill(){
		
		
	}
	
	private void OnAttackObject(){
		
		
	}
	
	private void OnDetackObject(){
		
		
	}
	
	private void OnActionSkillBuff(){
		
	}
	
}
