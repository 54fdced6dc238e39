/*
 * Gathers callbacks into one multicast delegate and calls them, in registration order, each time
 * Update runs.
 */
using System;

public class UpdateDelegateManager:Singleton<UpdateDelegateManager> {

    public Action m_updateAction;
    public void RegisterUpdate(Action updateAction)
    {
        m_updateAction += updateAction;
    }

    public void UnRegisterUpdate(Action updateAction)
    {
        m_updateAction -= updateAction;
    }

    public void Update()
    {
        if (null != m_updateAction)
            m_updateAction();
    }

}
