namespace DALTETEC.ChartBoost
{
	/// <summary>
	/// Classe di come dovrebbe essere il binding se ci fossimo integrati al plugin di chartboost ufficiale
	/// </summary>
	public class ChartboostBinding
	{
		/// <summary>
		/// Placeholder with no behaviour; showInterstitial does nothing.
		/// </summary>
		public ChartboostBinding ()
		{
		}

		public static void showInterstitial(){}
	}
}
