/*
 * Pools ScrollViewItem rows under an NGUI grid and tracks a single selected row. Callers hide the
 * rows with Init, then call Add for each index. Add reuses a pooled row or clones the hidden
 * template, and the row fills itself through SetDetail. Refresh redraws the visible rows, and rows
 * report a pick through OnSelected, which clears the previous selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TKData;

public class ScrollViewControl : MonoBehaviour
{
    ScrollViewItem m_ItemPrb;

    UIGrid m_UIGrid;
    UICenterOnChild m_UICenterOnChild;
    UIScrollView m_UIScrollView;
    ScrollViewItem m_CurrentSelected;

    List<ScrollViewItem> m_ScrollviewItems = new List<ScrollViewItem>();

    void Awake()
    {
        m_UIScrollView = QuickTool.FindChildRecursively(transform, "ScrollViewPanel").gameObject.GetComponent<UIScrollView>();
        m_UIGrid = QuickTool.FindChildRecursively(transform, "Grid").gameObject.GetComponent<UIGrid>();
        m_ItemPrb = QuickTool.FindChildRecursively(transform, "Item").gameObject.GetComponent<ScrollViewItem>();
        // The template stays hidden, so clones start inactive and only appear when base SetDetail
        // activates them.
        m_ItemPrb.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        ResetPosition();
    }

    void OnDisable()
    {
        if (null != m_CurrentSelected)
        {
            m_CurrentSelected.Selected(false);
            m_CurrentSelected = null;
        }
    }

    public void Init()
    {
        if (null != m_CurrentSelected)
        {
            m_CurrentSelected.Selected(false);
            m_CurrentSelected = null;
        }

        // Rows are hidden, not destroyed, so later Add calls reuse them by index.
        m_ScrollviewItems.ForEach(v => { v.gameObject.SetActive(false); });
    }

    public void ResetPosition()
    {
        m_UIGrid.Reposition();
        m_UIScrollView.ResetPosition();
    }


    public void Add(int pIndex)
    {
        if (null == m_ItemPrb)
        {
            LogManager.LogError("===> Scrollview Item Prb is Null");
            return;
        }

        // A new row is appended at position Count. List position matches pIndex only when indexes
        // are added from 0 upward with no gaps, and Refresh redraws by list position.
        if (m_ScrollviewItems.Count > pIndex)
        {
            m_ScrollviewItems[pIndex].SetControl(this).SetDetail(pIndex);
        }
        else
        {
            ScrollViewItem item = NGUITools.AddChild(m_UIGrid.gameObject, m_ItemPrb.gameObject).GetComponent<ScrollViewItem>();
            m_ScrollviewItems.Add(item);
            item.SetControl(this).SetDetail(pIndex);
        }
    }

    public void Refresh()
    {
        // Assumes the visible rows form a prefix: with five pooled rows and three added after
        // Init, it redraws 0 to 2 and stops at 3.
        for (int i = 0; i < m_ScrollviewItems.Count; i++)
        {
            if (m_ScrollviewItems[i].gameObject.activeSelf)
            {
                m_ScrollviewItems[i].SetControl(this).SetDetail(i);
            }
            else
            {
                break;
            }
        }
    }
      
    public void OnSelected(ScrollViewItem pItem)
    {
        if (null != m_CurrentSelected)
        {
            m_CurrentSelected.Selected(false);
        }

        m_CurrentSelected = pItem;
        m_CurrentSelected.Selected(true);
    }

    public ScrollViewItem CurrentSelected()
    {
        return m_CurrentSelected;
    }

    public void EffectSelectedItem(Action<ScrollViewItem> pAction)
    {
        pAction.Invoke(m_CurrentSelected);
    }

    public void CenterChild(ScrollViewItem pTarget)
    {
        if (null == pTarget)
            return;

        // Fetched from the grid on first use and then cached.
        if (null == m_UICenterOnChild)
            m_UICenterOnChild = m_UIGrid.GetComponent<UICenterOnChild>();

        m_UICenterOnChild.CenterOn(pTarget.transform);
    }

    public IEnumerator IECenterChild(ScrollViewItem pTarget)
    {
        //加载个等待，等Centeroncild中的init对grid进行初始化
        yield return new WaitForSeconds(0.1f);
        CenterChild(pTarget);
        yield return 0;
    }

    public int GetCurrnetIdx()
    {
        // Gives -1 when the selection is not one of the pooled rows.
        return m_ScrollviewItems.IndexOf(m_CurrentSelected);
    }
}
