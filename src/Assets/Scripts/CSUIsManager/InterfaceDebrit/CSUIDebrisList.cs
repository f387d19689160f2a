/*
 * Shows the player's fragments of one chosen type as a scrolling grid of entries and keeps track
 * of which entry is selected. BringPanel activates the object, rebuilds the entries with
 * CreateEntries and slides the contents in. Each rebuild pre-selects the first entry and shows it
 * in the info panel. Clicks on entries come back through ChangeSelectedEntry, which moves the
 * highlight and refreshes the info panel. DropPanel slides the contents out and then hides the
 * object. The static instance is set in Awake, and Awake also starts the object hidden.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class CSUIDebrisList : MonoBehaviour
{
    [SerializeField]
    Vector3 m_basePos = new Vector3(-112f, 0, 0);
    [SerializeField]
    Vector2 m_offset = new Vector2(105f, -105f);
    [SerializeField]
    GameObject m_debrisListEntry;
    [SerializeField]
    Transform m_contents;
    [SerializeField]
    UIScrollView m_listPanel;
    /// <summary>
    /// Holds the entries built by the last CreateEntries call, indexed in creation order, so the
    /// first entry is at index 0.
    /// </summary>
    List<CSUIDebrisListEntry> m_entries = new List<CSUIDebrisListEntry>();
    CSUIDebrisListEntry m_selectedEntry;

    public static CSUIDebrisList instance
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;

        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Destroys every entry object before clearing the list, so no entry is left in the scene once
    /// its reference is gone.
    /// </summary>
    void DestroyEntries()
    {
        foreach (CSUIDebrisListEntry entry in m_entries)
        {
            Destroy(entry.gameObject);
        }
        m_entries.Clear();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Only table rows that are fragments of the requested type with an amount above zero get an
    /// entry. Entries fill a grid three wide, left to right and then downward.
    /// </summary>
    void CreateEntries(CSDatabase.FragmentType fragmenttype)
    {
        DestroyEntries();

        int count = 0;
        int countItemXDirection = 0;
        int countItemYDirection = 0;
        foreach (KeyValuePair<string, CSDatabase.FragmentInfo> pair in CSDatabase.instance.GetFragmentTable())
        {
            if ((CSDatabase.instance.GetDataTypeById(pair.Value.m_id) == CSDatabase.DataType.Fragment)
                && (pair.Value.m_fragmentType == fragmenttype)
                && (pair.Value.Amount > 0))
            {
                GameObject entritem = Instantiate(m_debrisListEntry) as GameObject;
                entritem.SetActive(true);
                entritem.transform.parent = m_listPanel.transform;
                entritem.transform.localScale = Vector3.one;
                entritem.transform.localPosition = m_basePos + new Vector3(countItemXDirection * m_offset.x, countItemYDirection * m_offset.y, 0);
                entritem.name = m_debrisListEntry.name + count.ToString();
                m_entries.Add(entritem.GetComponent<CSUIDebrisListEntry>());

                // Only the first entry is created highlighted, which keeps the highlight in step
                // with m_selectedEntry.
                m_entries[count].Init(pair.Value, count == 0);

                if (count == 0)
                {
                    m_selectedEntry = m_entries[count];
                    CSUIDebrisInfo.instance.BringPanel(m_selectedEntry.fragmentInfo);
                }

                // Grid step example: the fifth entry (count 4) lands at column 1, row 1, so its
                // position is (-112 + 105, -105, 0) = (-7, -105, 0).
                ++countItemXDirection;
                if (countItemXDirection >= 3)
                {
                    countItemXDirection = 0;
                    ++countItemYDirection;
                }

                count++;
            }
        }

        // With no matching fragments, nothing was selected above, so the info panel is dropped
        // instead.
        if (count <= 0)//there is no debris that can be displayed.
        {
            CSUIDebrisInfo.instance.DropPanel();
        }

        m_listPanel.ResetPosition();
    }

    /// <summary>
    /// Reselecting the current entry does nothing. The old highlight is removed only after the new
    /// entry reports a successful Select.
    /// </summary>
    public void ChangeSelectedEntry(CSUIDebrisListEntry entry)
    {
        if (entry == m_selectedEntry)
        {
            return;
        }

        if (entry.Select()) //target entry is successfully selected
        {
            if (m_selectedEntry != null)
            {
                m_selectedEntry.Unselect();
            }

            m_selectedEntry = entry;

            CSUIDebrisInfo.instance.BringPanel(entry.fragmentInfo);
        }
    }

    /// <summary>
    /// Rebuilds the list first, then places the contents 420 units to the right and tweens them
    /// linearly back to where they were over 0.3 seconds.
    /// </summary>
    public void BringPanel(CSDatabase.FragmentType fragmenttype)
    {
        gameObject.SetActive(true);

        CreateEntries(fragmenttype);

        Vector3 vec3 = m_contents.localPosition;
        m_contents.localPosition = new Vector3(vec3.x + 420, vec3.y, vec3.z);

        TweenParms tp = new TweenParms();
        tp.Prop("localPosition", vec3).Ease(EaseType.Linear);
        tp.OnComplete(() =>
        {
            m_listPanel.MoveRelative(Vector3.up);
        });
        tp.AutoKill(true);
        HOTween.To(m_contents, 0.3f, tp);
    }

    /// <summary>
    /// The original position is captured before the tween and restored once it completes, so the
    /// next BringPanel starts from the same place.
    /// </summary>
    public void DropPanel()
    {
        Vector3 vec3 = m_contents.localPosition;

        TweenParms tp = new TweenParms();
        tp.Prop("localPosition", new Vector3(vec3.x + 420, vec3.y, vec3.z)).Ease(EaseType.Linear);
        tp.OnComplete(() =>
        {
            m_contents.localPosition = vec3;
            gameObject.SetActive(false);
        });
        tp.AutoKill(true);
        HOTween.To(m_contents, 0.3f, tp);
    }
}
