/*
 * Queues dialog strings and hands one per Update call to the HeadDialogControl found through
 * GameUIControlManager. The constructor registers Update with UpdateDelegateManager, so the queue
 * drains as soon as the instance exists.
 */
using System.Collections.Generic;

public class GameMessageCenter : Singleton<GameMessageCenter>
{
    private Queue<string> m_dialogs;

    private HeadDialogControl m_headControl;

    public GameMessageCenter()
    {
        m_dialogs = new Queue<string>();
        Singleton<UpdateDelegateManager>.Instance.RegisterUpdate(Update);
    }
    public void Update()
    {
        if (m_dialogs.Count > 0)
        {
            // The control is looked up lazily and cached. While it cannot be found, dialogs stay
            // queued rather than being dropped.
            if (m_headControl == null)
            {
                m_headControl = Singleton<GameUIControlManager>.Instance.GetControl<HeadDialogControl>();
            }
            if (m_headControl != null)
            {
                m_headControl.ShowDialog(m_dialogs.Dequeue());
            }
        }
    }
    public void AddDialog(string content)
    {
        m_dialogs.Enqueue(content);
    }

    public void AddDialog(E_CaptainSentence type)
    {
        switch (type)
        {
            case E_CaptainSentence.TrackBroken:
                // The integer Random.Range excludes its upper bound, so the suffix is 0 or 1, e.g.
                // "battletrackbroken_1".
                m_dialogs.Enqueue("battletrackbroken_" + UnityEngine.Random.Range(0, 2));
                break;
            case E_CaptainSentence.MissShooting:
                m_dialogs.Enqueue("battlemissshoot_" + UnityEngine.Random.Range(0, 2));
                break;
            case E_CaptainSentence.FinishTarget:
                m_dialogs.Enqueue("battletargetclear_" + UnityEngine.Random.Range(0, 2));
                break;
            case E_CaptainSentence.Ricochet:
                // Ricochet has one fixed string with no random suffix.
                m_dialogs.Enqueue("battlericochet");
                break;
            // Unknown types are only logged, and nothing is queued.
            default:
                LogManager.LogError("SpeakDialog type missing!");
                break;
        }

    }

    public void ClearAllDialog()
    {
        m_dialogs.Clear();
    }
}
