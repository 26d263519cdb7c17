/*
 * Subscribes a scene component to AdmobAdAgent's static ad events while it is enabled and reacts
 * to them, mostly by logging when debug is set and by sending MSGR messages. Awake passes the
 * static _instanceFound flag by ref with this GameObject to AdmobAdAgent.RetainGameObject,
 * prepares AdmobAd, and publishes itself through the static instance field. Interstitial events
 * drive game state. A received interstitial sets LANNORIO_Helper.instance.isAdLoaded, and a failed
 * one clears it. Dismissing the interstitial triggers the level change. Leaving the application
 * from an interstitial disables the ad and destroys the banner.
 */
using UnityEngine;

/**
    Must be applied to an object on your scene, any object to receive Admob Ads 
    related events.
 */
public class AdmobAdListener : MonoBehaviour
{
	public bool debug = true;
	public bool isAdLoaded;
	void Awake()
	{
		// Passing _instanceFound by ref lets RetainGameObject read and update the one static flag
		// shared by every listener instance.
		AdmobAdAgent.RetainGameObject(ref _instanceFound, this.gameObject);

		AdmobAd.Instance(); // Prepare the Agent by calling Instance().
		
		// Every Awake overwrites instance, so other code reaches whichever listener awoke last.
		instance = this;
    }

	void OnEnable()
	{
		MSGR.Message("OnEnable");
		// The handlers added here are removed one for one in OnDisable. The two lists must stay in
		// step, or a disabled listener stays attached to the static agent events.
		AdmobAdAgent.OnReceiveAd             		+= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd     		+= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen         		+= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen         		+= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication      		+= OnLeaveApplication;

		AdmobAdAgent.OnReceiveAdInterstitial 		+= OnReceiveAdInterstitial;		
		AdmobAdAgent.OnFailedToReceiveAdInterstitial+= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial	+= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial	+= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial	+= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown						+= OnAdShown;
		AdmobAdAgent.OnAdHidden						+= OnAdHidden;
	}

	void OnDisable()
	{
		MSGR.Message("OnDisable");
		AdmobAdAgent.OnReceiveAd                  -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd          -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen              -= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen              -= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication           -= OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial      -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial-= OnFailedToReceiveAdInterstitial;		
		AdmobAdAgent.OnPresentScreenInterstitial  -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial  -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown      				-= OnAdShown;
		AdmobAdAgent.OnAdHidden						-= OnAdHidden;
	}
	 
	void OnReceiveAd()
	{       
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnReceiveAd() Fired.");
		}
	}

	void OnFailedToReceiveAd(string err)
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
		}
	}

	void OnPresentScreen()
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnPresentScreen() Fired.");
		}
	}

	void OnDismissScreen()
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnDismissScreen() Fired.");
		}
	}

	void OnLeaveApplication()
	{
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnLeaveApplication() Fired.");
		}
	}

	void OnReceiveAdInterstitial()
	{
		MSGR.Message("Load ad Successful");
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
		}
		// The flag lives on the helper, not on this listener. OnFailedToReceiveAdInterstitial
		// clears it, so it holds the outcome of the latest interstitial load.
		LANNORIO_Helper.instance.isAdLoaded = true;			
	}

	void OnFailedToReceiveAdInterstitial(string err)
	{
		LANNORIO_Helper.instance.isAdLoaded = false;
		MSGR.Message ("Failed load ad. " + err);
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		}
	}

	void OnPresentScreenInterstitial()
	{
		MSGR.Message ("on present ScreenInterstitial");
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
		}
	}

	void OnDismissScreenInterstitial()
	{
		MSGR.Message ("OnDismissScreenInterstitial");

		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
		}
		// The level change waits until the interstitial closes, so it happens after the player has
		// seen the ad.
		LANNORIO_Helper.instance.ManualyChangeLevel ();
	}

	void OnLeaveApplicationInterstitial()
	{
		MSGR.Message ("OnLeaveApplicationInterstitial");
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
		}
		// Both calls go through AdmobAd.Instance(), the same object Awake prepared.
		AdmobAd.Instance().DisableAd();
		AdmobAd.Instance().DestroyBannerAd();
	}

	void OnAdShown()
	{
		MSGR.Message ("Try to Show Ad");
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnAdShown() Fired.");
		}
	}
	
	void OnAdHidden()
	{
		MSGR.Message ("OnAdHidden");
		if (debug)
		{
			Debug.Log(this.GetType().ToString() + " - OnAdHidden() Fired.");
		}
	}
	
	public static AdmobAdListener instance = null;
	private static bool _instanceFound = false;
}
