using UnityEngine;

namespace DALTETEC.Math
{
	/// <summary>
	/// Float helpers and rect clipping.
	/// </summary>
	public static class DALTETECMath
	{
		public enum ClipStatus
		{
			kInside,
			kIntersect,
			kOutside
		}

		public const float Epsilon = 1E-06f;

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Abs(float a)
		{
			return a < 0 ? -a : a;
		}

		public static float Pow(float a, float b)
		{
			return (float)System.Math.Pow(a, b);
		}

		public static float Sqrt(float a)
		{
			return (float)System.Math.Sqrt(a);
		}

		/// <summary>
		/// kInside when rect lies wholly in container, kOutside when they do not overlap, else
		/// kIntersect. Edges that touch count as inside, and as no overlap.
		/// </summary>
		public static ClipStatus GetClipStatus(Rect container, Rect rect)
		{
			if (rect.xMin >= container.xMin && rect.xMax <= container.xMax &&
				rect.yMin >= container.yMin && rect.yMax <= container.yMax)
			{
				return ClipStatus.kInside;
			}
			if (rect.xMax <= container.xMin || rect.xMin >= container.xMax ||
				rect.yMax <= container.yMin || rect.yMin >= container.yMax)
			{
				return ClipStatus.kOutside;
			}
			return ClipStatus.kIntersect;
		}
	}
}
