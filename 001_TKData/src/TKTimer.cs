/// <summary>
/// 计时器状态
/// </summary>
public enum TKTimerState
{
    /// <summary>
    /// Idle is the state after construction, and Start accepts only Idle or Stop, so a new timer
    /// can be started at once.
    /// </summary>
    Idle,
    Active,
    Pause,
    Stop,
}

/// <summary>
/// 可以停止/暂停的计时器, 使用Unity的Time, 可以Pause/Stop
/// </summary>
public class TKTimer
{
    /// <summary>
    /// loopNum is how many times Handler fires before the timer stops itself, so the default of 1
    /// makes a one-shot timer.
    /// </summary>
    public TKTimer(float interval = 0f, System.Action handler = null, int loopNum = 1)
    {
        State = TKTimerState.Idle;
        Interval = interval;
        Handler = handler;
        LoopNum = loopNum;
        LoopForever = false;
    }
    
    public TKTimer(bool loopForever, float interval = 0f, System.Action handler = null) : 
        this(interval, handler)
    {
        // LoopNum stays 1 from the chained constructor, but UpdateTimer ignores it whenever
        // LoopForever is true.
        LoopForever = loopForever;
    }
    
    // 状态
    public TKTimerState State
    {
        get;
        set;
    }

    // 开始时间
    public float StartTime
    {
        get;
        set;
    }

    // 总时间
    public float Interval
    {
        get;
        set;
    }

    // 当前时间
    public float CurStep
    {
        get;
        set;
    }

    // 反向模拟倒计时
    public float CurStepReverse
    {
        get
        {
            return Interval - CurStep;
        }
    }

    // 回调函数
    public System.Action Handler
    {
        get;
        set;
    }

    // 回调循环一直呼叫
    private bool LoopForever
    {
        get;
        set;
    }
    
    // 回调函数呼叫循环次数
    public int LoopNum
    {
        get;
        set;
    }

    // 当前回调呼叫次数
    public int CurLoopNum
    {
        get;
        set;
    }

	public float NormalizedStep
	{
		get
		{
            return CurStep / Interval;
		}
	}

    // 析构函数
    ~TKTimer()
    {
    }

    // 从当前时间开始
    public void Start()
    {
        // Starting from Active or Pause only logs a warning, which is why Restart calls Stop
        // first.
        if (State == TKTimerState.Idle || State == TKTimerState.Stop)
        {
            StartTime = UnityEngine.Time.time;

            CurStep = 0;
            CurLoopNum = 0;
            State = TKTimerState.Active;

            TKTimerManager.Instance.RegisterTimer(this);
        }
        else
        {
            LogManager.LogWarning("Timer has already started!");
        }
    }

    // 重载
    public void Start(float delay)
    {
        Interval = delay;
        Start();
    }

    public void Start(System.Action handler)
    {
        Handler = handler;
        Start();
    }

    public void Restart()
    {
        Stop();
        Start();
    }

    // 实际上是手动触发事件
    // 在Update时呼叫
    public void UpdateTimer()
    {
        if (State == TKTimerState.Active)
        {
            CurStep += UnityEngine.Time.deltaTime;
            // The comparison is strict and any overshoot is lost when CurStep resets to 0; with
            // Interval 1 and LoopNum 2, CurLoopNum becomes 1 on the first crossing (loop) and 2 on
            // the second (stop), with Handler firing both times.
            if (CurStep > Interval)
            {
                CurStep = Interval;

                // When LoopForever is true the increment is short-circuited, so CurLoopNum never
                // counts up.
                if (LoopForever || ++CurLoopNum < LoopNum)
                {
                    CurStep = 0;
                    State = TKTimerState.Active;
                }
                else
                {
                    Stop();
                }

                // Handler runs after the state change, so a handler that calls Start on a finished
                // one-shot timer starts it again.
                if (Handler != null)
                {
                    Handler();
                }
            }
        }
    }

    // 暂停
    public void Pause()
    {
        // A paused timer stays registered, and UpdateTimer does nothing while the state is not
        // Active.
        State = TKTimerState.Pause;
    }

    // 恢复
    public void Resume()
    {
        State = TKTimerState.Active;
    }

    // 快速致当前完成
    public void FullfillCurStep()
    {
        // The next UpdateTimer with a positive deltaTime pushes CurStep past Interval and
        // completes the cycle.
        CurStep = Interval;
    }

    // 停止
    public void Stop()
    {
        State = TKTimerState.Stop;
        TKTimerManager.Instance.UnregisterTimer(this);
    }
}
