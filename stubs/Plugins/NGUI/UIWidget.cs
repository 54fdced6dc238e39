// Stands in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UITexture and UILabel. Nothing is
// drawn; each keeps the values the game sets and reads.
using System;
using UnityEngine;

/// <summary>
/// Base of every NGUI rectangle: alpha and the UIRoot above it.
/// </summary>
public class UIRect : MonoBehaviour
{
    private float m_Alpha = 1f;

    public float alpha
    {
        get { return m_Alpha; }
        set { m_Alpha = value; }
    }

    /// <summary>
    /// The UIRoot on this object or the nearest one above it.
    /// </summary>
    public UIRoot root
    {
        get { return NGUITools.FindInParents<UIRoot>(transform); }
    }

    /// <summary>
    /// Anchors all four sides to go with the given pixel offsets; headless, nothing is laid out.
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
    }
}

/// <summary>
/// A rectangle with a colour, a size in pixels and a texture.
/// </summary>
public class UIWidget : UIRect
{
    private Color m_Color = Color.white;
    private int m_Width = 100;
    private int m_Height = 100;
    private Texture m_MainTexture;

    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public int width
    {
        get { return m_Width; }
        set { m_Width = value; }
    }

    public int height
    {
        get { return m_Height; }
        set { m_Height = value; }
    }

    public virtual Texture mainTexture
    {
        get { return m_MainTexture; }
        set { m_MainTexture = value; }
    }

    /// <summary>
    /// Rounds the local position to whole pixels; there is no art whose native size could be taken.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
    }
}

/// <summary>
/// A widget drawn from an image: flip and fill amount.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    private Flip m_Flip = Flip.Nothing;
    private float m_FillAmount = 1f;

    public Flip flip
    {
        get { return m_Flip; }
        set { m_Flip = value; }
    }

    /// <summary>
    /// Filled part from 0 to 1; values outside are clamped.
    /// </summary>
    public float fillAmount
    {
        get { return m_FillAmount; }
        set { m_FillAmount = Mathf.Max(0f, Mathf.Min(1f, value)); }
    }
}

/// <summary>
/// A sprite of an atlas, named by spriteName.
/// </summary>
public class UISprite : UIBasicSprite
{
    private string m_SpriteName;

    public string spriteName
    {
        get { return m_SpriteName; }
        set { m_SpriteName = value; }
    }

    /// <summary>
    /// True when a sprite is named. There are no atlases here, so every name counts as found.
    /// </summary>
    public bool isValid
    {
        get { return !string.IsNullOrEmpty(m_SpriteName); }
    }
}

/// <summary>
/// A widget showing mainTexture.
/// </summary>
public class UITexture : UIBasicSprite
{
}

/// <summary>
/// A text widget.
/// </summary>
public class UILabel : UIWidget
{
    private string m_Text = string.Empty;

    public string text
    {
        get { return m_Text; }
        set { m_Text = value; }
    }

    /// <summary>
    /// The url of the [url=...] tag under worldPos, or null. The plainest layout: from the label's origin, its top
    /// left, each line of text 20 pixels down and each shown character 10 pixels wide; a [...] tag shows nothing
    /// and an escaped "[[]" shows one '['.
    /// </summary>
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        Vector3 local = transform.InverseTransformPoint(worldPos);
        string[] lines = m_Text.Split('\n');
        int row = (int)Math.Floor(-local.y / 20f), column = (int)Math.Floor(local.x / 10f);
        string url = null;
        for (int i = 0, shown = 0; row >= 0 && row < lines.Length && i < lines[row].Length; shown++)
        {
            string line = lines[row];
            int end = line.IndexOf(']', i);
            bool escaped = string.CompareOrdinal(line, i, "[[]", 0, 3) == 0;
            if (line[i] == '[' && end > i && !escaped)
            {
                string tag = line.Substring(i + 1, end - i - 1);
                url = tag.StartsWith("url=", StringComparison.Ordinal) ? tag.Substring(4) : tag == "/url" ? null : url;
                i = end + 1;
                shown--;
                continue;
            }
            i += escaped ? 3 : 1;
            if (shown == column)
            {
                return url;
            }
        }
        return null;
    }
}
