/*
 * Each frame, F1 triggers OnExplain and the 2 key triggers OnEditor. Start reads the shared
 * singletons from their static s_instance fields.
 */
using UnityEngine;

public class CSEditorButton : MonoBehaviour 
{
	private CSEditorManager m_CSEditorManager;
	private CSEditorData m_CSEditorData;
	private CSEditorCharacter m_CSEditorCharacter;

	private void Start () {
		
		m_CSEditorManager = CSEditorManager.s_instance;
		m_CSEditorData    = CSEditorData.s_instance;
		m_CSEditorCharacter = CSEditorCharacter.s_instance;
		
	}
	
	private void Update () {
	
		if( Input.GetKeyDown(KeyCode.F1) ){
			
			this.OnExplain();
		}
		
		if( Input.GetKeyDown(KeyCode.Alpha2) ){
			
			this.OnEditor();
		}
		
	}
	
	/// <summary>
	/// Passes a fixed message string to the manager's OnShowMessage, which relies on
	/// m_CSEditorManager having been cached in Start.
	/// </summary>
	public void OnExplain(){
		
		m_CSEditorManager.OnShowMessage("功能說明");
	}
	
	public void OnEditor(){
		
		
	}
	
	
}
