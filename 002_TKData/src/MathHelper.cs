/*
 * Numeric helpers for clamping, summing array slices, spending experience across level configs and
 * choosing between euler angles. The generic methods read int properties by name through
 * reflection, so the item types need public properties with exactly those names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class MathHelper
{
    public static int InRange(int value,int min,int max)
    {
        return Mathf.Min(Mathf.Max(min,value),max);
    }

    public static float InRange(float value, float min, float max)
    {
        return Mathf.Min(Mathf.Max(min, value), max);
    }

	/// <summary>
	/// 求和
	/// </summary>
	/// <param name="array">Array.</param>
	/// <param name="count">Count.</param>
	public static int Sum(int[] array, int count, int start = 0) {
		// count is cut to what remains after start. For a 5 element array, start 3 with count 10
		// sums indices 3 and 4.
		count = Mathf.Min (count, array.Length - start);
		var sum = 0;
		for (var i = start; i < start + count; i++)	{
			sum += array [i];
		}
		return sum;
	}

	/// <summary>
	/// 求和
	/// </summary>
	/// <param name="items">Items.</param>
	/// <param name="key">Key.</param>
	/// <param name="count">Count.</param>
	/// <param name="start">Start.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static int Sum<T>(T[] items, string key, int count, int start=0) {
		count = Mathf.Min (count, items.Length - start);
		var sum = 0;

		for (var i = start; i < start + count; i++)	{
			var item = items [i];
			sum += (int)item.GetType().GetProperty (key).GetValue (item, null);
		}
		return sum;
	}

	/// <summary>
	/// 经验影响，要攒几个级别的经验
	/// </summary>
	/// <param name="currentExp">当前剩余经验</param>
	/// <param name="addExp">添加经验</param>
	/// <param name="cfgList">等级配置列表</param>
	public static int[] expEffect<T>( int currentExp, int addExp, List<T> cfgList, int idx) {
		// Returns the level index reached, the experience left in that level and the price of the
		// added experience. All three are 0 when addExp is 0.
		int[] retExpLevel = new int[3];
		if (addExp==0){
			return retExpLevel;
		}	
		var totleExp = currentExp + addExp;
		var totlePrice = 0;
		var lvidx = idx;

		var levelCfg = cfgList [idx];
		var cfgType = levelCfg.GetType ();
		var expProperty=cfgType.GetProperty("exp");
		var priceProperty=cfgType.GetProperty("expPrice");
		// currentExp was already paid at level idx's price, so that cost is taken off first. With
		// currentExp 30, addExp 100, exp 100 then 200 and prices 1 then 2, the price starts at
		// -30. Level 0 uses 100 (+100), level 1 takes the last 30 at price 2 (+60), and the result
		// is [1, 30, 130].
		totlePrice -= (int)priceProperty.GetValue (levelCfg, null) * currentExp;
		for (; lvidx<cfgList.Count; lvidx++) {
			levelCfg = cfgList [lvidx];
			var levelExp = (int)expProperty.GetValue (levelCfg, null);
			var expPrice = (int)priceProperty.GetValue (levelCfg, null);
			if (totleExp < levelExp) { // 当前剩余经验是否在这个经验值内?
				totlePrice += (totleExp*expPrice);
				break;
			}
			totleExp -= levelExp;
			totlePrice += (levelExp*expPrice);
		}
		retExpLevel [0] = lvidx;
		retExpLevel [1] = totleExp;
		retExpLevel [2] = totlePrice;
		return retExpLevel;
	}

    /// <summary>
    /// 欧拉角版的差值函数的可行性优化
    /// </summary>
    /// <param name="valorig"></param>
    /// <param name="valnew"></param>
    /// <param name="threshold"></param>
    /// <returns></returns>
    public static float GetValidEuler(float valorig, float valnew, float threshold)
    {
        // The new angle is used only when it differs by more than threshold. The chosen angle is
        // then mapped to the range above -180, so 350 becomes -10.
        float result = (Mathf.Abs(valorig - valnew) > threshold) ? valnew : valorig;
        return result > 180 ? (result - 360) : result;
    }
}
