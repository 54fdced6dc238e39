/*
 * Holds seven public strings about the device, operating system and app, with no logic.
 */
using UnityEngine;

public class SysInfo
{
    public string IDFA;
    public string AndroidID;
    public string Googleaid;
    public string OSType;
    public string OSVersion;
    public string AppVersion;
    public string DeviceModel;
}
