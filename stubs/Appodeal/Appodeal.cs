// Stand-in for the Appodeal ads plugin (AppodealAds.Unity.Api.Appodeal and the listener interfaces of
// AppodealAds.Unity.Common). There is no ad network: nothing is ever loaded; show(type) tells the
// registered listener of that type that the ad was shown and then closed.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface ISkippableVideoAdListener
    {
        void onSkippableVideoLoaded();
        void onSkippableVideoFailedToLoad();
        void onSkippableVideoShown();
        void onSkippableVideoFinished();
        void onSkippableVideoClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int NON_SKIPPABLE_VIDEO = 256;

        private static IInterstitialAdListener interstitialListener;
        private static INonSkippableVideoAdListener nonSkippableVideoListener;

        public static void initialize(string appKey, int adTypes)
        {
        }

        public static void disableLocationPermissionCheck()
        {
        }

        /// <summary>
        /// Always false in this stub, since nothing ever loads; the real plugin reports whether an
        /// ad is ready.
        /// </summary>
        public static bool isLoaded(int adTypes)
        {
            return false;
        }

        /// <summary>
        /// Returns true even when no listener is set, and fires shown then closed at once, only for
        /// an exact single type.
        /// </summary>
        public static bool show(int adTypes)
        {
            if (adTypes == INTERSTITIAL && interstitialListener != null)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
            else if (adTypes == NON_SKIPPABLE_VIDEO && nonSkippableVideoListener != null)
            {
                nonSkippableVideoListener.onNonSkippableVideoShown();
                nonSkippableVideoListener.onNonSkippableVideoClosed();
            }
            return true;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
        }

        public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener)
        {
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
        }

        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            nonSkippableVideoListener = listener;
        }
    }
}
