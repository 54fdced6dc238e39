/*
 * Sends logs two ways. Log, LogError and LogWarning write to the Unity console. HandleLog, which
 * takes the arguments of a Unity log callback, passes exceptions, errors and warnings with their
 * stack traces to a log4net logger and drops every other type.
 */
using System;
using UnityEngine;
using log4net;
using log4net.Config;
using System.Diagnostics;

//日志管理
public class LogManager:Singleton<LogManager>
{
	private static readonly ILog s_log = log4net.LogManager.GetLogger (typeof(LogManager));	

	//外接打印信息逻辑
	public static void HandleLog(string logString, string stackTrace, LogType type) {
		switch(type) {
		case LogType.Exception: {																			
				s_log.Fatal(logString + " " + stackTrace);
			}
			break;
		case LogType.Error: {												
				s_log.Error(logString + " " + stackTrace);
			}
			break;
		case LogType.Warning: {
				s_log.Warn(logString + " " + stackTrace);
			}
			break;
		}
	}
	
	//打印普通log
	public static void Log(object message) {
    	UnityEngine.Debug.Log(message);
    }

	//打印错误log
	public static void LogError(object message) {
    	UnityEngine.Debug.LogError(message);
    }

	//打印警告log
	public static void LogWarning(object message) {
    	UnityEngine.Debug.LogWarning(message);
    }
}
