using UnityEngine;

/// <summary>
/// The battle HUD's tag over one unit: name, HP bar with its trailing damage bar, the last HP
/// change and the hit states. BattleAtkRPGControl binds it to a unit and anchors it.
/// </summary>
public class ContainerUnitInfo : MonoBehaviour
{
    public EasyUnitRPG m_unit;

    UIWidget m_self;
    UILabel m_labelName;
    UISlider m_sliderHP;
    UISprite m_spriteHPDelta;
    UILabel m_labelDamage;
    /// <summary>Indexed by UnitHUDState.</summary>
    GameObject[] m_states;

    public UIWidget Self { get { return m_self; } }

    public bool IsFree { get; set; }

    void Awake()
    {
        m_self = GetComponent<UIWidget>();
        m_labelName = QuickTool.FindChildRecursively(transform, "Label_Name").GetComponent<UILabel>();
        m_sliderHP = QuickTool.FindChildRecursively(transform, "Slider_HP").GetComponent<UISlider>();
        m_spriteHPDelta = QuickTool.FindChildRecursively(transform, "Sprite_HPDelta").GetComponent<UISprite>();
        m_labelDamage = QuickTool.FindChildRecursively(transform, "Label_Damage").GetComponent<UILabel>();
        m_states = new GameObject[]
        {
            QuickTool.FindChildRecursively(transform, "Sprite_TrackBroken").gameObject,
            QuickTool.FindChildRecursively(transform, "Sprite_AP").gameObject,
            QuickTool.FindChildRecursively(transform, "Sprite_Burning").gameObject,
        };
        Clear();
    }

    /// <summary>
    /// Unbinds the unit and hides the damage and the states.
    /// </summary>
    public void Clear()
    {
        m_unit = null;
        IsFree = true;
        m_labelDamage.gameObject.SetActive(false);
        m_spriteHPDelta.gameObject.SetActive(false);
        for (int i = 0; i < m_states.Length; i++)
        {
            m_states[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows the unit's name and HP; the trailing bar drains toward it at 0.7 of full HP a second.
    /// </summary>
    public void UpdateInfo()
    {
        m_labelName.text = m_unit.m_tankParameters.nickname;
        m_sliderHP.value = m_unit.GetNormalizedHP();
        m_spriteHPDelta.fillAmount = Mathf.Max(m_sliderHP.value, m_spriteHPDelta.fillAmount - 0.7f * Time.deltaTime);
    }

    public void SetState(UnitHUDState state, bool isShow)
    {
        m_states[(int)state].SetActive(isShow);
    }

    /// <summary>
    /// HP went from delta1 to delta2 of full; hpD shows in green with a "+" or in red.
    /// </summary>
    public void UpdateHP(float delta1, float delta2, int hpD)
    {
        if (!m_spriteHPDelta.gameObject.activeSelf)
        {
            m_spriteHPDelta.fillAmount = delta1;
        }
        m_spriteHPDelta.gameObject.SetActive(true);
        m_sliderHP.value = delta2;
        if (hpD != 0)
        {
            m_labelDamage.color = hpD > 0 ? Color.green : Color.red;
            m_labelDamage.text = hpD > 0 ? "+" + hpD : hpD.ToString();
            m_labelDamage.gameObject.SetActive(true);
        }
    }
}
