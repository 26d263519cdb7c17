// Stand-in for the ad plugin's AdmobAdAgent: a plain stand-in of the ad service. The game instantiates
// its prefab in every level; the first one is kept across level loads and delivers, from its Update,
// the reports to AdmobAd's calls, each on a later frame than the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdmobAdAgent : MonoBehaviour
{
#pragma warning disable CS0067 // the events this stand-in never raises (failures, leaving the app, the banner's screens)
	public static event Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
	public static event Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;
	public static event Action OnAdShown, OnAdHidden;
	public static event Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;
#pragma warning restore CS0067

	static AdmobAdAgent kept;
	List<Action> asked = new List<Action>(), due = new List<Action>();

	// Keeps the first object across level loads; later copies are destroyed.
	public static void RetainGameObject(ref bool found, GameObject go)
	{
		if (found) { Destroy(go); return; }
		found = true;
		DontDestroyOnLoad(go);
	}

	void Awake()
	{
		if (kept && kept != this) { Destroy(gameObject); return; }
		kept = this;
		DontDestroyOnLoad(gameObject);
	}

	// Reports asked for during a frame become due at its LateUpdate and are delivered at the next Update.
	internal static void Later(Action report) { if (kept) kept.asked.Add(report); }

	void Update()
	{
		List<Action> now = due;
		due = new List<Action>();
		foreach (Action report in now) report();
	}

	void LateUpdate()
	{
		due.AddRange(asked);
		asked.Clear();
	}

	internal static void InterstitialReceived() { OnReceiveAdInterstitial?.Invoke(); }
	internal static void BannerReceived() { OnReceiveAd?.Invoke(); }
	internal static void BannerShown() { OnAdShown?.Invoke(); }
	internal static void BannerHidden() { OnAdHidden?.Invoke(); }

	// The interstitial is presented, then closed on a later frame.
	internal static void InterstitialPresented()
	{
		OnPresentScreenInterstitial?.Invoke();
		Later(() => OnDismissScreenInterstitial?.Invoke());
	}
}
