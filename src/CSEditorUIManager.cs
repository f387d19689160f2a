/*
 * Caches the shared CSEditorManager instance in Awake, then in Start copies its save file path
 * into the input field.
 */
using UnityEngine;

public class CSEditorUIManager : MonoBehaviour
{
	private CSEditorManager m_CSEditorManager;

	[SerializeField]
	private UIInput m_FilePath;

	[SerializeField]
	private UILabel m_Message;

	private void Awake()
	{
		m_CSEditorManager = CSEditorManager.s_instance;
	}

	private void Start()
	{
		// Reads through the reference cached in Awake, which Unity calls before Start on the same
		// object.
		m_FilePath.value = m_CSEditorManager.m_SaveFilePath;
	}

	private void Update()
	{
	}

	public void ClickBegin()
	{
	}
}
