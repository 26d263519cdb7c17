/*
 * Keeps a static instance that manages ads. With ads enabled, Start loads an interstitial, shows a
 * top banner on scene 0 and keeps hiding it on other scenes; level changes may show the
 * interstitial first.
 */
using UnityEngine;
using System.Collections;

public class LANNORIO_Helper : MonoBehaviour {

	public static LANNORIO_Helper instance;

	public bool isAdLoaded = false;
	
	public int levelNumToGo; 
	bool showMyOwnLannorioPage;
	
	void Awake() 
	{
    	instance = this;
		
	}

	void Start () 
	{
		isAdLoaded = false;
		
		if(StaticClassWithVariables.adBannerInThisGame)
		{
			AdmobAd.Instance().EnableAd();
			AdmobAd.Instance().LoadInterstitialAd(true);
			Debug.Log("Scene Num"+Application.loadedLevel);
			
			if(Application.loadedLevel==0)
			{
				AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.Top);
				AdmobAd.Instance().ShowBannerAd();	
			}
			else
			{
				AdmobAd.Instance().HideBannerAd();	
				StartCoroutine(ManualyOffAd());
			}
			
		}
		
	}
    
    IEnumerator ManualyOffAd()
    {
    	int i=0;
    	// Hides the banner every 30 seconds, five times, which covers 2.5 minutes.
    	while(i<5)
    	{
    		yield return new WaitForSeconds(30);
			AdmobAd.Instance().HideBannerAd();
			i++;
    	}
    	
    }
	
	
	void Update () 
	{	
	}
	
	public void RunLANNORIOChangeLevel(int levelNum)
	{
		
		levelNumToGo=levelNum;
		if(StaticClassWithVariables.adBannerInThisGame)
		{
			// When an ad is loaded, 90% of calls show it, and the rest only raise the ad message.
			// Neither path loads the level here; that is left to ManualyChangeLevel with the
			// stored number.
			if(isAdLoaded&&Random.value<0.9f)AdmobAd.Instance().ShowInterstitialAd();
			else showMessageOnadNotReady();
		}
		else
		{
			ManualyChangeLevel();
		}
	}
	
	public void ManualyChangeLevel()
	{
		
		RunTimeService.instance.ManualLoadLevel(levelNumToGo);
	}
	
	private void showMessageOnadNotReady()
	{
		MainInterfaceScript.instance.showAdMessage=true;
	}
	
	

}
