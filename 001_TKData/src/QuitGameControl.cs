/*
 * Panel whose click handler exits the application through Application.Quit.
 */
using UnityEngine;
using TKData;
using TKNetwork;
using TKMsg;


public class QuitGameControl : GameUIControlBase
{
  

    #region 初始化


  

    #endregion



    #region 事件处理

    
    public void OnQuitClick()
    {
        Application.Quit();
    }
    #endregion
}
