/*
 * Callback interfaces for a banner's load, failed load, display and click, and for the integer
 * results of two permission requests.
 */
namespace AppodealAds.Unity.Common {
	public interface IBannerAdListener {
		void onBannerLoaded();
		void onBannerFailedToLoad();
		void onBannerShown();
		void onBannerClicked();
	}

	public interface IPermissionGrantedListener {
		void writeExternalStorageResponse(int result);
		void accessCoarseLocationResponse(int result);
	}
}
