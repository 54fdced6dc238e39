/*
 * UI panel that spins the WaitTime object each frame and can hide itself.
 */
using UnityEngine;

public class PersonageControl : GameUIControlBase
{
    #region 初始化
    void Start()
    {
    }

    #endregion

    #region 事件处理

   
	protected override  void Update()
	{
        base.Update();
        GameObject objWaitTime = GameObject.Find("WaitTime");
        // Turns 15 degrees per frame about local z, so spin speed follows frame rate.
        objWaitTime.transform.Rotate(Vector3.forward * 15f, Space.Self);
        
	}

    public void OnHidePersonageClick()
    {
        this.UIHideSelf();
    }

    #endregion
}
