using System.Collections.Generic;
using TKData;

/// <summary>
/// Helpers of the garage and tank screens.
/// </summary>
public class LeeUtility : Singleton<LeeUtility>
{
    /// <summary>
    /// The tank that the player fights with.
    /// </summary>
    public UserTank GetDefaultTank()
    {
        GameDataCenter data = Singleton<GameDataCenter>.Instance;
        return data.UserTanks.DataHandler.GetValue(data.UserAccountInfo.DataHandler.DefaultTankUniqueID);
    }

    /// <summary>
    /// Shows the first star sprites, as many as the tank's stars, and hides the rest.
    /// </summary>
    public void SetStar(List<UISprite> stars, int star)
    {
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].gameObject.SetActive(star > i);
        }
    }
}
