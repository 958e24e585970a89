using UnityEngine;

namespace DALTETEC.Core
{
	/// <summary>
	/// Checks a condition the code relies on. A failed check is logged with the call stack and the
	/// caller carries on.
	/// </summary>
	public static class Asserts
	{
		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Debug.Log("Assertion failed\n" + System.Environment.StackTrace);
			}
		}
	}
}
