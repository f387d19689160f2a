/*
 * Drives an editor camera with the mouse. The scroll wheel zooms by changing field of view, but
 * only while the pointer is over the camera controller widget. A middle-drag moves the rig
 * vertically and a right-drag orbits it. Each drag stores the mouse position and transform when
 * the button goes down, then applies offsets relative to that snapshot. The shared m_InRotate flag
 * lets a middle press stop a right-drag already under way.
 */
using UnityEngine;

public class CSEditorCamera : MonoBehaviour {
	
	public static CSEditorCamera s_instance;

	public Camera m_Camera;
	
	public Transform m_Target;
	public Transform m_Character;

	#region (float)鏡頭遠近
	private float m_NewFOV;
	#endregion
	
	#region (Vector3)二維坐標紀錄
	private Vector3 m_RecordPositionRot;
	private Vector3 m_RecordPositionMov;
	#endregion
	
	#region (Vector3)遊戲物件屬性紀錄
	private Vector3 m_RecordCameraPos;
	private Vector3 m_RecordCameraRot;
	#endregion
	
	#region (bool)鏡頭左右環繞條件
	private bool m_InRotate = false;
	#endregion
	
	void Awake(){
		
		s_instance = this;
	} 
	
	void Start () {

	}
	
	void Update () {
		
		// Zoom applies only when the hovered object's NGUI hierarchy path, with quotes stripped,
		// exactly equals the controller's path.
		if( NGUITools.GetHierarchy(UICamera.hoveredObject).Replace("\"", string.Empty) == "UI Root\\Anchor_Center\\CameraController" ){
			
			// Each scroll unit shifts the target by 10 degrees, clamped to 1..15. Example: FOV 12
			// and scroll 0.1 give a target of 11. At 60 fps, MoveTowards allows up to about 1.67
			// degrees per frame, so 11 is reached in one frame.
			m_NewFOV = m_Camera.fieldOfView - Input.GetAxis("Mouse ScrollWheel")*10f;
			
			if( m_NewFOV < 1f )
				m_NewFOV = 1f;
			if( m_NewFOV > 15f )
				m_NewFOV = 15f;
				
			m_Camera.fieldOfView =Mathf.MoveTowards(m_Camera.fieldOfView, m_NewFOV, Time.deltaTime*100f);
		}

		#region 滑鼠移動
		if( Input.GetMouseButtonDown(2) ){
			
			// Clearing the flag stops any right-drag rotation until the right button is pressed
			// again.
			m_InRotate = false;
			
			m_RecordPositionMov = Input.mousePosition;
			m_RecordCameraPos = this.transform.position;
		}	
		else if( Input.GetMouseButton(2) ){
			
			// Only Y changes, and dragging up lowers the rig. The offset scales with FOV/2000, so
			// 100 px at FOV 12 moves it 0.6 units.
			this.transform.position = new Vector3(this.transform.position.x, (m_RecordCameraPos.y + (m_RecordPositionMov.y - Input.mousePosition.y)*m_Camera.fieldOfView/2000), this.transform.position.z);
		}
		#endregion
		
		#region 滑鼠旋轉
		if( Input.GetMouseButtonDown(1) ){
		
			m_InRotate = true;

			m_RecordPositionRot = Input.mousePosition;
			m_RecordCameraRot = this.transform.eulerAngles;
		}	
		else if( Input.GetMouseButton(1) && m_InRotate ){
			
			// Rotation is 0.2 degrees per pixel: vertical motion changes pitch and horizontal
			// motion changes yaw. For example, 50 px to the right adds 10 degrees of yaw.
			this.transform.eulerAngles = new Vector3((m_RecordCameraRot.x + (Input.mousePosition.y - m_RecordPositionRot.y)*0.2f), (m_RecordCameraRot.y + (Input.mousePosition.x - m_RecordPositionRot.x)*0.2f), m_RecordCameraRot.z);	
		}	
		#endregion
	}
	
	/// <summary>
	/// The mode argument is not read. The method resets the camera offset, the target position and
	/// the FOV, and sets a viewport that starts at the horizontal midpoint.
	/// </summary>
	public void OnChangeMode(int mode){

		m_Camera.transform.localPosition = new Vector3(0f, 0f, 10f);
		
		m_Target.position = new Vector3(0f, -0.1f, 0f);
		
		m_Camera.fieldOfView = 12f;
		
		m_Camera.rect = new Rect(0.5f, 0f, 1f, 1f);
	}
	
	
}
