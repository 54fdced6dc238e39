/*
 * Pools cannonball objects for a battle. EnterBattle creates a fixed number of inactive
 * cannonballs under a new root and hooks Update into the global update dispatcher. GetCannonball
 * moves one from the available queue to the used queue, and Update returns used ones to the
 * available queue once they are deactivated. LeaveBattle empties both queues and unhooks Update.
 */
using UnityEngine;
using System.Collections;

public class BattleCannonballMgr : Singleton<BattleCannonballMgr>
{
    System.Collections.Generic.Queue<CannonballBhv> m_cannonsAvailable;
    System.Collections.Generic.Queue<CannonballBhv> m_cannonsUsed;

    public BattleCannonballMgr()
	{
        m_cannonsAvailable = new System.Collections.Generic.Queue<CannonballBhv>();
        m_cannonsUsed = new System.Collections.Generic.Queue<CannonballBhv>();
	}

    private void Update()
    {
        // Only the head of the used queue is checked, so at most one cannonball comes back per
        // call, and an active head holds back any deactivated behind it.
        if (m_cannonsUsed.Count < 1)
            return;

        //回收炮弹对象
        if (!m_cannonsUsed.Peek().gameObject.activeSelf)
        {
            m_cannonsAvailable.Enqueue(m_cannonsUsed.Dequeue());
        }
    }

    /// <summary>
    /// 初始化新炮弹对象队列
    /// </summary>
    public void EnterBattle()
    {
        GameObject root = new GameObject("CannonballRoot");
        for (int i = 0; i < GameContants.BattleCannonLimit; i++)
        {
            GameObject cannon = UnityEngine.Object.Instantiate(Resources.Load("Props/CannonTailRoot")) as GameObject;
            cannon.name="Cannonball_"+i;
            QuickTool.AttachParent(cannon.transform,root.transform);
            m_cannonsAvailable.Enqueue(cannon.AddComponent<CannonballBhv>());
            cannon.SetActive(false);
        }

        Singleton<UpdateDelegateManager>.Instance.RegisterUpdate(Update);
    }

    public void LeaveBattle()
    {
        m_cannonsAvailable.Clear();
        m_cannonsUsed.Clear();
        Singleton<UpdateDelegateManager>.Instance.UnRegisterUpdate(Update);
    }

    public CannonballBhv GetCannonball()
    {
        if (m_cannonsAvailable.Count > 0)
        {
            var cannon=m_cannonsAvailable.Dequeue();
            m_cannonsUsed.Enqueue(cannon);
            return cannon;
        }

        // When the pool is empty the caller gets null and has to handle it.
        LogManager.LogWarning("No enough cannon!");

        return null;
    }
}
