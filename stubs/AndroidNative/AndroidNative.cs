// Stand-in for the Android Native plug-in: the device and the AdMob ad service. Nothing reaches a
// device or the network; each call says on standard output what the device or the ad would do.
using System;

public static class AndroidNative {
	public static void enableImmersiveMode() {
		Console.WriteLine("Android: immersive mode on");
	}
}

public class SA_Singleton<T> where T : new() {
	static T _instance;
	public static T instance { get { return _instance == null ? _instance = new T() : _instance; } }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController> {
	public bool IsInited { get; private set; }
	public void Init(string ad_unit_id) {
		IsInited = true;
		Console.WriteLine("AdMob: set up for " + ad_unit_id);
	}
	public void StartInterstitialAd() {
		Console.WriteLine("AdMob: interstitial shown");
	}
}
