/*
 * Lays out child transforms as a carousel around the child at the current index: the centre keeps
 * its x, and each neighbour shrinks geometrically and steps outward from the one before it, with
 * its colour picked by its distance from the centre.
 */
using UnityEngine;

public class EffectGridControl : MonoBehaviour
{
    public int m_currentIdx;

    public Color[] m_Color;
    public float Width = 50f;
    public float ScaleRatio = 0.1f;
    public float ReScale = 1f;
    public int CurrentIdx
    {
        get
        {
            return m_currentIdx;
        }
        set
        {
            // The layout is redone only when the index changes; writing m_currentIdx directly
            // skips it.
            if (m_currentIdx != value)
            {
                m_currentIdx = value;
                Reposition();
            }
        }
    }

    /// <summary>
    /// idx is the signed distance from the centre; an out-of-range child is skipped, and the
    /// previous offset is passed through unchanged.
    /// </summary>
    float RepositionOnce(int idx, float lastOffset)
    {
        int realIdx = idx + m_currentIdx;

        if (realIdx > -1 && realIdx < transform.childCount)
        {
            var child = transform.GetChild(realIdx);
            var pos = child.localPosition;
            int absIdx = Mathf.Abs(idx);
            float scale = ReScale * Mathf.Pow(ScaleRatio, (float)absIdx);

            float offset;
            if (idx == 0) 
            {
                offset = lastOffset = pos.x;
            }
            else 
            {
                // With ReScale 1, ScaleRatio 0.1, Width 50 and the centre at x 0, idx -1 lands at
                // -5 and idx -2 at -5.5.
                offset = lastOffset + scale * Width * ((idx > 0) ? 1 : -1);
            }
            // position
            child.localScale = new Vector3(scale, scale, scale);
            child.localPosition = new Vector3(offset, pos.y, pos.z);
            if (absIdx < m_Color.Length)
            {
                var sprite = child.GetComponent<UISprite>();
                if (null != sprite)
                {
                    sprite.color = m_Color[absIdx];
                }
            }

            return offset;
        }
        return lastOffset;
    }

    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        int count = transform.childCount;
        // left, right
        float lastOffset, lastOffsetOpposite;
        lastOffsetOpposite = lastOffset = RepositionOnce(0, 0);
        // idx runs -1, -2 and so on, so each pass places one child on the left and its mirror on
        // the right.
        for (int i = m_currentIdx + 1; i < count * 2; ++i)
        {
            var idx = m_currentIdx - i;
            lastOffset = RepositionOnce(idx, lastOffset);
            lastOffsetOpposite = RepositionOnce(-idx, lastOffsetOpposite);
        }
    }
}
