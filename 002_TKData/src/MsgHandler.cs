/*
 * Maps integer message ids to handlers and calls the matching handler with the object array,
 * logging a warning when no handler is registered. Registering the same id again replaces its
 * handler.
 */
using System;
using System.Collections.Generic;

public class MsgHandler
{
    private Dictionary<int,Action<object[]>> m_actions;
	public MsgHandler()
	{
        m_actions = new Dictionary<int, Action<object[]>>();
	}

    public void RegisterAction(int id,Action<object[]> act)
    {
        m_actions[id] = act;
    }

    public void ProcessMsg(int id,object[] objs=null)
    {
        if (m_actions.ContainsKey(id))
        {
            m_actions[id](objs);
        }
        else
            LogManager.LogWarning("action missing. id: "+id);
    }
}
