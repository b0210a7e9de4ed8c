// Stand-in for the ads service (UnityEngine.Advertisements): no ad is played. Once initialised,
// Show reports the view as finished; before that it reports a failure.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static string gameId;

		public static bool isSupported => true;
		public static bool allowPrecache;

		public static void Initialize(string appId, bool testMode) => gameId = appId;

		public static void Show(string zoneId, ShowOptions options) =>
			options.resultCallback(gameId != null ? ShowResult.Finished : ShowResult.Failed);
	}
}
