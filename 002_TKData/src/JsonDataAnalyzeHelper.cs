/*
 * Turns delimited strings and LitJson arrays into arrays padded to at least a given length. Slots
 * that are not filled keep their default values.
 */
using UnityEngine;
using LitJson;

public class JsonDataAnalyzeHelper
{
	public static int[] StringToIntArray(string str, int defaultLen = 0, params char[] sep)
	{
		if (str.Length <= 0)
			return new int[defaultLen];
		var strArr = str.Split(sep);
		var arrLen = strArr.Length;
		// The result is as long as the larger of the piece count and defaultLen: "1,2" with
		// defaultLen 4 gives [1,2,0,0]. int.Parse throws on any piece that is not a number.
		var retArr = new int[Mathf.Max(arrLen, defaultLen)];
		for (var i = 0; i < arrLen; i++)
		{
			retArr[i] = int.Parse(strArr [i]);
		}
		return retArr;
	}

	public static string[] StringToStringArray(string str, int defaultLen = 0, params char[] sep)
	{
		if (str.Length <= 0)
			return new string[defaultLen];
		var strArr = str.Split(sep);
		var arrLen = strArr.Length;
		var retArr = new string[Mathf.Max(arrLen, defaultLen)];
		for (var i = 0; i < arrLen; i++)
		{
			retArr [i] = strArr [i];
		}
		return retArr;
	}

	public static int[] JsonArrayIntArray (JsonData data, int defaultLen=0) {
		if (data == null)
			return new int[defaultLen];
		var arrLen = data.Count;
		var retArr = new int[Mathf.Max(arrLen, defaultLen)];
		for (var i = 0; i < arrLen; i++)
		{
			var str = data[i].ToString(); 
			// Empty elements stay 0 instead of being parsed.
			if("" != str) {
				retArr [i] = int.Parse(str);
			}
		}
		return retArr;
	}
}
