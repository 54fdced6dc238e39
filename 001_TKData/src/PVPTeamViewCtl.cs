/*
 * Fills the pre-battle team view. Init hides every slot, then shows one slot per attacker and one
 * per member of the first defender group, each with a nickname and a rank icon that replace the
 * matching placeholder. A message handler routes action 0 to SetProcess, which moves the gauge
 * slider.
 */
using TKData;
using UnityEngine;

public class PVPTeamViewCtl : GameUIControlBase
{
    private UISlider m_sliderGauge;

    private Transform m_leftTeam;
    private Transform m_rightTeam;

    protected override void Awake()
    {
        m_sliderGauge = QuickTool.FindChildRecursively(transform, "Slider_Gauge").GetComponent<UISlider>();

        m_leftTeam = QuickTool.FindChildRecursively(transform, "Grid_OurTeam");
        m_rightTeam = QuickTool.FindChildRecursively(transform, "Grid_EnemyTeam");

        // Action id 0 is bound to SetProcess before base.Awake runs.
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction(0, SetProcess);

        base.Awake();
    }

    public override void Init()
    {
        // i holds the left grid's child count; the loop hides the same index on both grids, so the
        // right grid needs at least that many children.
        for (int i = m_leftTeam.transform.childCount, j = 0; j < i; j++)
        {
            m_leftTeam.GetChild(j).gameObject.SetActive(false);
            m_rightTeam.GetChild(j).gameObject.SetActive(false);
        }

        var attackerGroup = Singleton<GameDataCenter>.Instance.ServerDataBattle.m_attackerList;
        // Attacker i fills left slot i in list order.
        for (int i = 0; i < attackerGroup.Count; i++)
        {
            Transform player = m_leftTeam.GetChild(i);
            QuickTool.FindChildRecursively(player, "Container_MatchingPlayer").gameObject.SetActive(false);
            Transform havePlayer = QuickTool.FindChildRecursively(player, "Container_HavePlayer");
            QuickTool.FindChildRecursively(havePlayer, "Label_m_PlayerName").GetComponent<UILabel>().text = attackerGroup[i].nickname;
            QuickTool.FindChildRecursively(havePlayer, "Sprite_m_PlayerIcon").GetComponent<UISprite>().spriteName = Common.GetMilitaryRankUrl(attackerGroup[i].HonorLevel);
            havePlayer.gameObject.SetActive(true);
            player.gameObject.SetActive(true);
        }

        // Only defender group 0 is shown.
        var defencerGroup = Singleton<GameDataCenter>.Instance.ServerDataBattle.m_defencerGroup[0];
        for (int i = 0; i < defencerGroup.Count; i++)
        {
            Transform enemy = m_rightTeam.GetChild(i);
            QuickTool.FindChildRecursively(enemy, "Container_MatchingEnemy").gameObject.SetActive(false);
            Transform haveEnemy = QuickTool.FindChildRecursively(enemy, "Container_HaveEnemy");
            QuickTool.FindChildRecursively(haveEnemy, "Label_m_EnemyName").GetComponent<UILabel>().text = defencerGroup[i].nickname;
            QuickTool.FindChildRecursively(haveEnemy, "Sprite_m_EnemyIcon").GetComponent<UISprite>().spriteName = Common.GetMilitaryRankUrl(defencerGroup[i].HonorLevel);
            haveEnemy.gameObject.SetActive(true);
            enemy.gameObject.SetActive(true);
        }

        base.Init();
    }

    private void SetProcess(object[] objs)
    {
        // Unboxing needs a boxed float; a boxed int or double throws InvalidCastException.
        m_sliderGauge.value = (float)objs[0];
    }

}
