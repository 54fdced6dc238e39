/*
 * Fills and places a tooltip for one of four currency kinds. Awake caches the labels, sprite and
 * frame by child name. ShowItemTip then activates the tip and writes the localized description and
 * the account's current amount. For every kind except diamonds it also writes a cap read from the
 * level config. Last, it moves the frame under the given item, with the horizontal position
 * limited using the root's manual width.
 */
using UnityEngine;
using TKData;

public class ItemTipControl : GameUIControlBase
{
    private UILabel m_labelDescription; // 道具描述
    private UILabel m_labelNumCur; // 当前道具数量/壳的数量
    private UILabel m_labelNumCap; // 道具数量上限/壳的数量
    private GameObject m_labelCap; // 道具上限显示
    private UISprite m_spriteIcon; // 道具的类别显示（壳钢气钻）
    private UIWidget m_Frame; // 框（插入名字的）

    /// <summary>
    /// Each named child must exist under this transform, or GetComponent is called on null and
    /// throws. The lookups run before base.Awake.
    /// </summary>
    protected override void Awake()
    {
        m_labelDescription = QuickTool.FindChildRecursively(transform, "Label_Description").GetComponent<UILabel>();
        m_labelNumCur = QuickTool.FindChildRecursively(transform, "Label_m_NumCurrent").GetComponent<UILabel>();
        m_labelNumCap = QuickTool.FindChildRecursively(transform, "Label_m_NumCap").GetComponent<UILabel>();
        m_labelCap = QuickTool.FindChildRecursively(transform, "Label_NumCap").gameObject;
        m_spriteIcon = QuickTool.FindChildRecursively(transform, "Sprite_Icon").GetComponent<UISprite>();
        m_Frame = QuickTool.FindChildRecursively(transform, "Sprite_Frame").GetComponent<UIWidget>();
        base.Awake();
    }

    /// <summary>
    /// An item type with no case below leaves every label as the previous call set it, but the tip
    /// is still shown and moved.
    /// </summary>
    public void ShowItemTip(ItemType itemType, Transform itemRoot)
    {
        gameObject.SetActive(true);
        UserAccount accountData = GameDataCenter.Instance.UserAccountInfo.DataHandler;
        switch (itemType)
        {
            case ItemType.shell:
                m_labelDescription.text = TKLocalization.Localize("Dialog_Shell");
                m_labelNumCur.text = accountData.shell.ToString();
                // Shell, steel and gas all show the maxgas field of the UserexpCfgList entry at
                // the account's level, so that list must hold an entry at that level index.
                m_labelNumCap.text = GameDataCenter.Instance.UserexpCfgList[GameDataCenter.Instance.UserAccountInfo.DataHandler.level].maxgas.ToString();
                m_labelCap.SetActive(true);
                m_spriteIcon.spriteName = Common.IconURL(itemType);
                break;
            case ItemType.steel:
                m_labelDescription.text = TKLocalization.Localize("Dialog_Steel");
                m_labelNumCur.text = accountData.steel.ToString();
                m_labelNumCap.text = GameDataCenter.Instance.UserexpCfgList[GameDataCenter.Instance.UserAccountInfo.DataHandler.level].maxgas.ToString();
                m_labelCap.SetActive(true);
                m_spriteIcon.spriteName = Common.IconURL(itemType);
                break;
            case ItemType.Gas:
                m_labelDescription.text = TKLocalization.Localize("Dialog_Gas");
                m_labelNumCur.text = accountData.gas.ToString();
                m_labelNumCap.text = GameDataCenter.Instance.UserexpCfgList[GameDataCenter.Instance.UserAccountInfo.DataHandler.level].maxgas.ToString();
                m_labelCap.SetActive(true);
                m_spriteIcon.spriteName = Common.IconURL(itemType);
                break;
            case ItemType.Diamond:
                m_labelDescription.text = TKLocalization.Localize("Dialog_Cash");
                m_labelNumCur.text = accountData.cash.ToString();
                // Diamonds have no cap: the cap object is hidden and m_labelNumCap keeps whatever
                // text it had before.
                m_labelCap.SetActive(false);
                m_spriteIcon.spriteName = Common.IconURL(itemType);
                break;
        }
        // 位置变化
        m_Frame.transform.position = itemRoot.transform.position;
        // manualWidth and width are integers, so the halving truncates before the result becomes a
        // float. For example, manualWidth 1024 and width 301 give 723 / 2 = 361.
        float mid = (m_Frame.root.manualWidth - m_Frame.width) / 2;
        // After the frame takes the item's world position, local x is capped at mid - 10 (351 in
        // that example). Local y is lowered by 40 plus half the frame height, which also
        // truncates, so the frame sits below the item.
        m_Frame.transform.localPosition = new Vector3(Mathf.Min(mid-10, m_Frame.transform.localPosition.x), m_Frame.transform.localPosition.y - 40 - m_Frame.height / 2, m_Frame.transform.localPosition.z);
    }
}
