/*
 * An object pool that reuses instances of one prefab. GetFreeItem hands out a pooled instance or
 * creates a new one, and records it as in use when the flag from SetItemPrefab is on. Clear moves
 * every recorded item back into the pool and AddToFree returns a single item. Pooled items are
 * parented under a child "PoolObject" that is kept inactive, which hides them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSItemPool : MonoBehaviour
{
	private List<GameObject> m_ItemPool = new List<GameObject>();

	private List<GameObject> m_ItemArray = new List<GameObject>();

	private GameObject m_ItemPrefab;

	private GameObject m_PoolObject;

	private bool m_IsAddToUseList;

	/// <summary>
	/// Creates the container at the owner's origin. Deactivating it makes every pooled child
	/// inactive in the hierarchy without changing each child's own active flag.
	/// </summary>
	private void InitPoolObject()
	{
		m_PoolObject = new GameObject();
		m_PoolObject.name = "PoolObject";
		m_PoolObject.transform.parent = base.gameObject.transform;
		m_PoolObject.transform.localScale = Vector3.one;
		m_PoolObject.transform.localPosition = Vector3.zero;
		m_PoolObject.SetActive(value: false);
	}

	/// <summary>
	/// Must be called before GetFreeItem runs with an empty pool. When IsAddToUseList is false,
	/// handed-out items are not tracked, and only AddToFree can return them.
	/// </summary>
	public void SetItemPrefab(GameObject ItemPrefab, bool IsAddToUseList = true)
	{
		m_ItemPrefab = ItemPrefab;
		m_IsAddToUseList = IsAddToUseList;
	}

	public GameObject GetFreeItem()
	{
		GameObject gameObject;
		// Pooled items come back last-in-first-out. A reused item stays parented under the
		// inactive container, so the caller must reparent it before it shows. A new instance
		// starts at the world origin with no parent.
		if (m_ItemPool.Count == 0)
		{
			gameObject = UnityEngine.Object.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else
		{
			gameObject = m_ItemPool[m_ItemPool.Count - 1];
			m_ItemPool.RemoveAt(m_ItemPool.Count - 1);
		}
		if (m_IsAddToUseList)
		{
			m_ItemArray.Add(gameObject);
		}
		return gameObject;
	}

	public void Clear()
	{
		if (m_PoolObject == null)
		{
			InitPoolObject();
		}
		if (m_ItemArray == null)
		{
			return;
		}
		// Example: with three items in use and an empty pool, afterwards the pool holds three
		// items and the in-use list is empty.
		foreach (GameObject item in m_ItemArray)
		{
			item.transform.parent = m_PoolObject.transform;
			m_ItemPool.Add(item);
		}
		m_ItemArray.Clear();
	}

	public void AddToFree(GameObject GO)
	{
		if (m_PoolObject == null)
		{
			InitPoolObject();
		}
		GO.transform.parent = m_PoolObject.transform;
		m_ItemPool.Add(GO);
	}
}
