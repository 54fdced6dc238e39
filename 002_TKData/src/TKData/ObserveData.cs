/********************************************************************
	purpose:    数据绑定机制
	*********************************************************************/
using System.Collections.Generic;
using UnityEngine;
using Mine;

/*
    说明：
    1，任意数据项都可以被定义为 ObserveData<T> 类型，T为任意数据类型（结构体亦可）
    2，任意对象都可以调用AddObserve()函数，监听该数据项改变。NotifyValueChange<T>为回调函数，带两个参数，一个当前值，一个旧值
    3，设置数据项值的DataHandler属性亦可触发回调函数
    4，父类可以继承ObserveData<T>，并实现重载虚函数Notice()，完成批量操作更新逻辑（如监听T类型数据更新，但逻辑是：根据选中项，来刷新相关所有数据项的情况）
*/
namespace TKData
{
/// <summary>
/// Holds one value of type T and a list of callbacks. Assigning through DataHandler stores the
/// value and calls Notice, which invokes each callback in registration order. Subclasses can
/// override Notice to do batch updates.
/// </summary>
public class ObserveData<T>
{
    public delegate void NotifyValueChange<TT>(TT newValue, TT oldValue);

    protected T m_pValue;          //数据值
    private List<NotifyValueChange<T>> m_NotifyList;        //监听回调函数列表
    /// <summary>
    /// Set only while Notice walks the list. AddObserve and RemoveObserve check it but only log an
    /// error, and they still change the list.
    /// </summary>
    private bool m_pLock;       //监听回调函数列表 锁，以免函数中触发Notice，导致 容器删除操作异常

    //构造函数
    public ObserveData()
    {
        m_NotifyList = new List<NotifyValueChange<T>>();
        m_pLock = false;
    }

    // [param]
    //  f --- 监听该数据项改变的回调函数，带两个参数，一个当前值，一个旧值
    public void AddObserve(NotifyValueChange<T> f)
    {
        if (m_pLock)
            Debug.LogError("can't remove observe in notifylist");
        for (int i = 0; i < m_NotifyList.Count; i++)
        {
            if (m_NotifyList[i] == f)
            {
                Debug.LogWarning("NotifyValueChange added more than once");
                return;
            }
        }
        // A new listener gets the current value at once, in both arguments, before it is stored. A
        // delegate already in the list is rejected with a warning and is not called.
        f(m_pValue, m_pValue);
        m_NotifyList.Add(f);
    }

    // [param]
    //  f --- 监听该数据项改变的回调函数
    public void RemoveObserve(NotifyValueChange<T> f)
    {
        if (m_pLock)
            Debug.LogError("can't remove observe in notifylist");
        for (int i = 0; i < m_NotifyList.Count; i++)
        {
            if (m_NotifyList[i] == f)
            {
                m_NotifyList.Remove(f);
                return;
            }
        }
    }

    // 提醒所有监听者数据项改变的回调函数，通知数据刷新
    public virtual void Notice()
    {
        m_pLock = true;
        for (int i = 0; i < m_NotifyList.Count; i++)
        {
            NotifyValueChange<T> f = m_NotifyList[i];
            // Both arguments are the current value, because no earlier value is kept.
            f(m_pValue, m_pValue);
            // A listener that removed itself (or one before it) moved the next into this slot.
            if (i < m_NotifyList.Count && m_NotifyList[i] != f)
                i--;
        }
        m_pLock = false;
    }

    public T DataHandler
    {
        get
        {
            return m_pValue;
        }
        set
        {
            // Notifies on every assignment, even when the new value equals the old one.
            m_pValue = value;
            Notice();
        }
    }
}
}
