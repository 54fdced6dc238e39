/*
 * Turns a tank code or a resource path under "Tank/" into a freshly instantiated tank GameObject
 * from Unity Resources. When the code is unknown or loading throws, it falls back to the T_26
 * prefab.
 */
using UnityEngine;

public class Arsenal : Singleton<Arsenal>
{

    public Arsenal() { }

    /// <summary>
    /// Maps each known TankCode to its fixed prefab path. Any other value logs a warning and falls
    /// back to T_26, so the caller always receives an object.
    /// </summary>
    public GameObject ProduceTank(TankCode code)
    {
        GameObject ret = null;

        switch (code)
        {
            case TankCode.Tiger:
                ret = Object.Instantiate(Resources.Load("Tank/Lv05/Tiger")) as GameObject;
                break;
            case TankCode.PzIV:
                ret = Object.Instantiate(Resources.Load("Tank/Lv03/PzIV")) as GameObject;
                break;
            case TankCode.T26:
                ret = Object.Instantiate(Resources.Load("Tank/Lv01/T_26")) as GameObject;
                break;
            case TankCode.M4_Sherman:
                ret = Object.Instantiate(Resources.Load("Tank/Lv04/M4_Sherman")) as GameObject;
                break;
            case TankCode.VK3601:
                ret = Object.Instantiate(Resources.Load("Tank/Lv04/VK3601")) as GameObject;
                break;
            default:
                LogManager.LogWarning("TankCode: " + code + " missing!");
                ret = Object.Instantiate(Resources.Load("Tank/Lv01/T_26")) as GameObject;
                break;
        }

        // Only this overload turns off the EasyUnitRPG component on the new tank; the path
        // overload returns it with the component as the prefab has it.
        ret.GetComponent<EasyUnitRPG>().enabled = false;

        return ret;
    }

    /// <summary>
    /// The path is appended to "Tank/", so "Lv03/PzIV" loads "Tank/Lv03/PzIV".
    /// </summary>
    public GameObject ProduceTank(string tankURL)
    {
        try
        {
            GameObject ret = Object.Instantiate(Resources.Load("Tank/" + tankURL)) as GameObject;

            return ret;
        }
        catch (System.Exception ex)
        {
            // Reached when loading or instantiating throws, for example when no resource exists at
            // the path. The error is logged and T_26 is returned instead.
            LogManager.LogError(ex.Message);
            LogManager.LogError("tank resource missing " + tankURL);
            return Object.Instantiate(Resources.Load("Tank/Lv01/T_26")) as GameObject;
        }
    }
}
