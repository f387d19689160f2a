using UnityEngine;

/// <summary>
/// Not click panel.
/// </summary>

public class CSNotClickPanel : MonoBehaviour
{
	/// <summary>
	/// Registers the singleton before Start hides the panel.
	/// </summary>
	private void Awake()
	{
		s_instance = this;
	}

	void Start()
	{
		SetVisible(false);
	}

	/// <summary>
	/// Shows or hides the whole panel GameObject.
	/// </summary>
	public void SetVisible(bool IsVisible)
	{
		m_Panel.gameObject.SetActive(IsVisible);
	}

	[SerializeField]
	private UIPanel m_Panel;

	public static CSNotClickPanel s_instance;
}
