/*
 * Saves and loads one text file in the application's persistent data folder. Save overwrites the
 * file. Load returns null when the file is missing or reading fails, and both methods log
 * exceptions instead of throwing them.
 */
using UnityEngine;
using System;
using System.IO;

public class TKFileStream
{
	private static string SaveFilePath
	{
		get{ 
            return Application.persistentDataPath + "/sdata.bin"; 
        }
	}

	public static void Save(string content)
	{
		try {        
			using (StreamWriter sw = File.CreateText(SaveFilePath)) {
				sw.Write(content);        
				sw.Close();    
			}
		} catch(Exception ex) {        
			LogManager.LogError(ex.Message);    
		}
	}

	public static string Load()
	{
		try {        
			if(File.Exists(SaveFilePath)) {
				using (StreamReader sr = File.OpenText(SaveFilePath)) { 
					string content = sr.ReadToEnd();
					sr.Close();
					return content;
				}
			}    
		}    
		catch(Exception ex) {        
			LogManager.LogError(ex.Message);    
		}
		return null;
	}
}
