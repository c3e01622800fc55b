// Stand-in for the ad service (banners, the rewarded ad and the house banner). It shows nothing and
// never rewards: the rewarded ad ends at once unrewarded and the house banner stops at once unwatched.
// Only a test's own call to SetTestOutcome makes it report a reward or a watched banner.
namespace Ads
{
	public static class AdService
	{
		static bool s_testReward;
		static bool s_testWatched;

		public static bool bannerVisible { get; private set; }
		public static bool bannerTop { get; private set; }
		public static bool rewardedStopped { get; private set; }
		public static bool rewarded { get; private set; }
		public static bool houseBannerStopped { get; private set; }
		public static bool houseBannerWatched { get; private set; }

		public static void SetTestOutcome( bool reward, bool houseBannerWatchedThrough )
		{
			s_testReward = reward;
			s_testWatched = houseBannerWatchedThrough;
		}

		public static void ShowBanner( bool top )
		{
			bannerVisible = true;
			bannerTop = top;
		}

		public static void HideBanner() { bannerVisible = false; }

		public static void StartRewarded()
		{
			rewarded = s_testReward;
			rewardedStopped = true;
		}

		public static void StartHouseBanner()
		{
			houseBannerWatched = s_testWatched;
			houseBannerStopped = !s_testWatched;
		}

		public static void StopHouseBanner() { houseBannerStopped = true; }
	}
}
