/*
 * Provides a static Assert(bool) entry point that takes no action on its argument.
 */
namespace TKUtil
{
	using UnityEngine;

	internal class TKAssert
	{
		public static void Assert(bool res)
		{
		}
    }
}
