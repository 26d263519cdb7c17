// Stand-in for the ad plugin's AdmobAd: a plain stand-in of the ad service. Nothing is shown; each
// call is answered by the AdmobAdAgent's events on a later frame, as the service would answer it.
public class AdmobAd
{
	public enum BannerAdType { Banner }
	public enum AdLayout { Top }

	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void EnableAd() { }
	public void DisableAd() { }
	public void DestroyBannerAd() { }

	public void LoadInterstitialAd(bool isTesting) { AdmobAdAgent.Later(AdmobAdAgent.InterstitialReceived); }
	public void ShowInterstitialAd() { AdmobAdAgent.Later(AdmobAdAgent.InterstitialPresented); }

	public void LoadBannerAd(BannerAdType type, AdLayout layout) { AdmobAdAgent.Later(AdmobAdAgent.BannerReceived); }
	public void ShowBannerAd() { AdmobAdAgent.Later(AdmobAdAgent.BannerShown); }
	public void HideBannerAd() { AdmobAdAgent.Later(AdmobAdAgent.BannerHidden); }
}
