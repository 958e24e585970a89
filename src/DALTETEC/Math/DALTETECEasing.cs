namespace DALTETEC.Math
{
	/// <summary>
	/// Easing curves over (time, begin, change, duration).
	/// </summary>
	public static class DALTETECEasing
	{
		/// <summary>
		/// Quadratic ease-out: fast at the start, slowing to a stop at begin + change when t
		/// reaches d.
		/// </summary>
		public static float EaseOutQuad(float t, float b, float c, float d)
		{
			t /= d;
			return -c * t * (t - 2) + b;
		}
	}
}
