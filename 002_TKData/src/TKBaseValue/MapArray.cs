/*
 * Keyed collection that stores each value both in a Dictionary and in an ArrayList, which stays
 * sorted by m_pCompareDelaget while that comparer is set. Add places each new value by binary
 * search, and Remove deletes it from both containers. ChangeValue is Remove followed by Add, which
 * re-sorts a changed value. With no comparer, the list keeps insertion order and Sort does
 * nothing. If the comparer is set after values are already stored, the list keeps its old order
 * until Sort is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace TKBaseValue
{
    public class MapArray<TKey,TValue>
    {
        public delegate bool Compare(TValue a, TValue b);
        private ArrayList m_list = new ArrayList();
        private Dictionary<TKey, TValue> m_map = new Dictionary<TKey, TValue>();
        /// <summary>
        /// IComparer that orders the list, comparing two TValue items; left null, the list is
        /// unsorted.
        /// </summary>
        public IComparer m_pCompareDelaget;

        #region  基础方法

        private void arrayInsert(TValue value, int from, int end)
        {
            // Binary search over the slice from..end gives the slot, and Insert shifts later items
            // right.
            int postion = BinarySearchIndex(value, from, end);
            m_list.Insert(postion, value);
        }

        // 二分插入法
        private int BinarySearchIndex(TValue value, int iBegin, int iEnd)
        {
            int midIndex = -1;
            while (iBegin <= iEnd) // 二分法计算位置
            {
                midIndex = (iBegin + iEnd) / 2;
                // Requires a non-null comparer; Add only reaches this path when one is set.
                if (m_pCompareDelaget.Compare(((TValue)m_list[midIndex]), value) > 0)
                    iEnd = midIndex - 1;
                else
                    iBegin = midIndex + 1;
            }

            return iBegin;
        }
        private void arrayChange(TValue value)
        {
            if (null == m_pCompareDelaget)
                return;

            if (m_list.Count == 1)
                return;

            int index = m_list.IndexOf(value);
            int from = index;
            int end = index;

            int front = index - 1;
            int next = index + 1;

            if (front > 0 && m_pCompareDelaget.Compare((TValue)m_list[front], value) > 0)
            {
                end = index;
                from = 0;
            };

            if (next != m_list.Count && m_pCompareDelaget.Compare(value, (TValue)m_list[next]) > 0)
            {
                from = index;
                end = m_list.Count - 1;
            }

            if (from != end)
            {
                m_list.Remove(value);
                arrayInsert(value, from, end - 1);
            }
        }


        #endregion

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            m_list.Clear();
            m_map.Clear();
        }

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(TKey key, TValue value)
        {
            if (m_map.ContainsKey(key))
            {
                // 已经加入
                LogManager.LogWarning("value have be added");
                return;
            }

            // With no comparer or an empty list there is nothing to search, so the value is
            // appended.
            if (m_pCompareDelaget == null || m_list.Count == 0)
            {
                m_list.Add(value);
            }
            else
            {
                // 排序插入
                this.arrayInsert(value, 0, m_list.Count - 1);
            }
            // The key was checked above, so this Add cannot hit a duplicate.
            m_map.Add(key, value);
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="key"></param>
        public void Remove(TKey key)
        {            
            if (m_map.ContainsKey(key))
            {                
                TValue val = m_map[key];
                m_map.Remove(key);
                // ArrayList.Remove deletes the first element that Equals val.
                m_list.Remove(val);
            }
            else
            {
                LogManager.LogWarning("map don't find the key ");
            }
        }

        /// <summary>
        /// 改变value的内容，重新排序
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void ChangeValue(TKey key, TValue value)
        {
            // For a key that is not present, Remove only warns and Add still inserts the pair.
            this.Remove(key);
            this.Add(key, value);
            
        }


        /// <summary>
        /// 得到所有数组内容  不排序
        /// </summary>
        public Dictionary<TKey, TValue> MapValue
        {
            // Returns the internal dictionary itself, not a copy.
            get { return m_map; }
        }

        /// <summary>
        /// 得到所有数组内容 排序
        /// </summary>
        public ArrayList ListValue
        {
            // Returns the internal list itself; the map and list stay matched only through this
            // class's own methods.
            get { return m_list; }
        }

        /// <summary>
        /// 得到某一个内容
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TValue GetValue(TKey key)
        {
            // A missing key is logged here, and the dictionary indexer below then throws
            // KeyNotFoundException.
            if (!m_map.ContainsKey(key))
            {
                LogManager.LogError("not find key :" + key);
            }
            return m_map[key];
        }
        public object ValueIndex(int idx)
        {
            int count = m_list.Count;
            // Only the upper bound is checked; a negative idx reaches the ArrayList indexer, which
            // throws.
            if (idx < count)
            {
                return m_list[idx];
            }
            else {


                LogManager.LogError(string.Format("idx:{0} is out range[{1}]", idx, count));
                return null;
            }

        }
        /// <summary>
        /// 返回成员数量
        /// </summary>
        public int Count
        {
            get
            {
				// Add and Remove update map and list together, so this also equals the number of
				// keys.
				return m_list.Count;
            }
        }

        /// <summary>
        /// 手动排序
        /// </summary>
        public void Sort()
        {
            if (m_pCompareDelaget != null)
            {
                // Re-sorts the whole list with the comparer; does nothing when no comparer is set.
                m_list.Sort(m_pCompareDelaget);
            }
        }

    }
}
