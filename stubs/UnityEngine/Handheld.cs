// Stand-in for the engine's Handheld and AndroidActivityIndicatorStyle (UnityEngine): the device's activity indicator (only a state and a printed line).
namespace UnityEngine
{
	public enum AndroidActivityIndicatorStyle
	{
		/// <summary>
		/// Unity also defines Large, InversedLarge and InversedSmall; this stub has only DontShow
		/// and Small, with Unity's values.
		/// </summary>
		DontShow = -1,
		Small = 2,
	}

	public static class Handheld
	{
		static AndroidActivityIndicatorStyle sStyle = AndroidActivityIndicatorStyle.DontShow;

		internal static bool IndicatorShown { get; private set; }

		internal static void Reset()
		{
			sStyle = AndroidActivityIndicatorStyle.DontShow;
			IndicatorShown = false;
		}

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
			sStyle = style;
		}

		public static void StartActivityIndicator()
		{
			if (sStyle == AndroidActivityIndicatorStyle.DontShow) return;
			IndicatorShown = true;
			System.Console.Out.WriteLine("[Handheld] activity indicator shown");
		}

		public static void StopActivityIndicator()
		{
			if (!IndicatorShown) return;
			IndicatorShown = false;
			System.Console.Out.WriteLine("[Handheld] activity indicator hidden");
		}
	}
}
