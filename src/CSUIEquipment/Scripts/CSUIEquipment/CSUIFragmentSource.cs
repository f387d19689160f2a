/*
 * Shows a popup list that is rebuilt each time it opens and animates in and out by scaling its
 * container. Awake shrinks the container to 0.01 and hides the object. BringPanel rebuilds the
 * list, activates the object and tweens the scale up to one. OnCloseClick tweens the scale back
 * down and deactivates the object when that tween completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSUIFragmentSource : MonoBehaviour {

	public GameObject m_itemPrefab;
	public UIPanel m_listPanel;

	public Transform m_container;

	public Vector3 m_basePos = new Vector3(0, 0, 0);
	public Vector2 m_offset = new Vector2(0, 0);

	/// <summary>
	/// Rows created by the last RefreshList, kept so that the next refresh can destroy them before
	/// building new ones.
	/// </summary>
	private List<GameObject> m_items = new List<GameObject>();

	public static CSUIFragmentSource instance { get; private set; }

	void Awake()
	{
		instance = this;
		m_container.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	private void RefreshList()
	{
		foreach(GameObject item in m_items)
		{
			Destroy(item);
		}
		m_items.Clear();

		// Always builds ten rows. Row i sits at m_basePos plus (m_offset.x, i*m_offset.y), so with
		// an offset y of -40, row 3 lands 120 units below the base.
		for(int i=0; i<10; ++i)
		{
			GameObject go = GameObject.Instantiate(m_itemPrefab) as GameObject;
			go.transform.parent = m_listPanel.transform;
			go.transform.localPosition = m_basePos + new Vector3(m_offset.x, i*m_offset.y, 0);
			go.transform.localScale = Vector3.one;

			go.name = "Item_"+i;

			m_items.Add(go);
		}

		// Resets the scroll view after the rows are replaced, so the new list starts at its start
		// position.
		m_listPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	public void BringPanel()
	{
		RefreshList();
		gameObject.SetActive(true);

		HOTween.To(m_container,0.5f, new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutBack).AutoKill(true)); 
	}

	public void OnCloseClick()
	{
		HOTween.To(m_container,0.5f, new TweenParms().Prop("localScale",new Vector3(0.01f, 0.01f, 0.01f)).Ease(EaseType.EaseInOutBack).OnComplete(()=>
		                                                                                                                                      {
			gameObject.SetActive(false);
		}).AutoKill(true)); 
	}
}
