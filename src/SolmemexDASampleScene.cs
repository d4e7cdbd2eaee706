/*
 * Sets up each ad type when the scene starts and drives them from on-screen buttons. Start
 * initializes the shared plugin, then makeTestView creates the banner, interstitial, popup, native
 * and one-spot ads, subscribes logging handlers and registers the ending-ad delegates. OnGUI maps
 * six buttons to show, load and click calls, the Escape key shows the ending ad, and app pause
 * pauses or restarts the banner. OnDestroy unsubscribes each event handler it added, stops the
 * banner, destroys the native ad and then tears down the shared plugin. The native success handler
 * reports an impression as soon as content loads.
 */
using UnityEngine;
using DraraVo;
using DraraVo.Common;

using DraraVo.Banner;
using DraraVo.Interstitial;
using DraraVo.PopupAd;
using DraraVo.NativeAd;
using DraraVo.OneSpot;

public class SolmemexDASampleScene : MonoBehaviour
{
	private Banner bannerAd;

	private Interstitial interstitialAd;

	private PopupAd popupAd;

	private NativeAd nativeAd;

	private OneSpotAd oneSpotAd;

	/// <summary>
	/// Button areas in GUI pixel coordinates as x, y, width, height: two columns at x 110 and 420
	/// and three rows 310 apart starting at y 10, each 200 square.
	/// </summary>
	private Rect rectangle_1 = new Rect (110, 10, 200, 200); // showBanner
	private Rect rectangle_2 = new Rect (420, 10, 200, 200); // showInterstitial
	private Rect rectangle_3 = new Rect (110, 320, 200, 200); // showPopupAd
	private Rect rectangle_4 = new Rect (420, 320, 200, 200); // showOneSpotAd
	private Rect rectangle_5 = new Rect (110, 630, 200, 200); // LoadNativeAd
	private Rect rectangle_6 = new Rect (420, 630, 200, 200); // ClickNativeAd

	/// <summary>
	/// Spot keys passed to each ad's constructor, and for the ending key to showEndingAd when
	/// Escape is pressed.
	/// </summary>
	private string BANNER_SPOTKEY = "YOUR_BANNER_SPOTKEY";
	private string INTERSTITIAL_SPOTKEY = "YOUR_INTERSTITIAL_SPOTKEY";
	private string POPUP_SPOTKEY = "YOUR_POPUP_SPOTKEY";
	private string ENDING_SPOTKEY = "YOUR_ENDING_SPOTKEY";
	private string NATIVE_SPOTKEY = "YOUR_NATIVE_SPOTKEY";
	private string ONESPOT_SPOTKEY = "YOUR_ONESPOT_SPOTKEY";

	void Awake()
	{
		Debug.Log ("Awake");

		// Keeps this object, and the ad instances it holds, alive across scene loads, so a scene
		// change does not run OnDestroy and tear the ads down.
		DontDestroyOnLoad(this.transform.gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Start");
		// The shared plugin is initialized before makeTestView creates any ad instance.
		DraraVoPlugin.init ();

		this.makeTestView ();
	}

	void OnDisable()
	{
		Debug.Log ("OnDisable");
	}
		
	private void makeTestView ()
	{
		// Each block creates its ad only while the field is still null, so a repeated call neither
		// creates a second instance nor subscribes the handlers twice.
		if (bannerAd == null) {
			this.bannerAd = new Banner (BANNER_SPOTKEY, Banner.GRAVITY_BOTTOM);
			// Set right after the banner is created; the value 30 goes to the shared plugin, not
			// to this banner instance.
			DraraVoPlugin.setRefreshTime(30);
			this.bannerAd.OnBannerAdReceiveSuccess += this.OnBannerAdReceiveSuccess;
			this.bannerAd.OnBannerAdReceiveFailed += this.OnBannerAdReceiveFailed;
		}

		if (interstitialAd == null) {
			this.interstitialAd = new Interstitial (INTERSTITIAL_SPOTKEY);
			this.interstitialAd.OnInterstitialReceiveSuccess += this.OnInterstitialReceiveSuccess;
			this.interstitialAd.OnInterstitialReceiveFailed += this.OnInterstitialReceiveFailed;
			this.interstitialAd.OnInterstitialClosed += this.OnInterstitialClosed;
		}

		if (popupAd == null) {
			this.popupAd = new PopupAd (POPUP_SPOTKEY);
			this.popupAd.OnPopupAdReceiveSuccess += this.OnPopupAdReceiveSuccess;
			this.popupAd.OnPopupAdReceiveFailed += this.OnPopupAdReceiveFailed;
			this.popupAd.OnPopupAdClosed += this.OnPopupAdClosed;
		}

		if (nativeAd == null) {
			this.nativeAd = new NativeAd (NATIVE_SPOTKEY);
			this.nativeAd.OnNativeAdRequestSucceeded += this.OnNativeAdRequestSucceeded;
			this.nativeAd.OnNativeAdRequestFailed += this.OnNativeAdRequestFailed;
		}

		if (oneSpotAd == null) {
			this.oneSpotAd = new OneSpotAd (ONESPOT_SPOTKEY);
			this.oneSpotAd.OnOneSpotAdReceiveSuccess += this.OnOnespotAdReceiveSuccess;
			this.oneSpotAd.OnOneSpotAdReceiveFailed += this.OnOneSpotAdReceiveFailed;
			this.oneSpotAd.OnOneSpotAdClosed += this.OnOneSpotAdClosed;
			this.oneSpotAd.OnVideoComplete += this.OnVideoComplete;
		}

		//On Listener of "showEndingAd"

		DraraVoPlugin.OnBtnClickListener = new DraraVoPlugin.onBtnClickListener (mOnBtnClickListener);

		// Registered before any Escape press can show the ending ad. The click delegate receives a
		// finish flag, while the failure and shown delegates take no arguments.
		DraraVoPlugin.OnEndingAdFailedToShow = new DraraVoPlugin.onEndingAdFailedToShow (mOnEndingAdFailedToShow);

		DraraVoPlugin.OnEndingAdShowed = new DraraVoPlugin.onEndingAdShowed (mOnEndingAdShowed);


	}

	/// <summary>
	/// OnGUI can run several times per frame, but GUI.Button returns true only for the event that
	/// completes a click, so each press triggers its action once.
	/// </summary>
	void OnGUI()
	{
		//show Banner
		if (GUI.Button(rectangle_1, "showBanner")) {
			if (this.bannerAd != null) {
				// The same start call is also how OnApplicationPause resumes the banner after the
				// app comes back.
				this.bannerAd.startBannerAd ();
			}
		}

		//show Interstitial
		if (GUI.Button(rectangle_2, "showInterstitial")) {
			if (this.interstitialAd != null) {
				this.interstitialAd.showInterstitialAd ();
			}

			this.bannerAd.setVisibility (true);
		}

		//showPopupAd
		if (GUI.Button(rectangle_3, "showPopupAd")) {
			if (this.popupAd != null) {
				this.popupAd.showPopupAd ();
			}
		}

		//showonespotAd
		if (GUI.Button(rectangle_4, "showOneSpotAd")) {
			if (this.oneSpotAd != null) {
				this.oneSpotAd.showOneSpotAd ();			
			}
		}

		//Native 로드 버튼
		if (GUI.Button(rectangle_5, "LoadNativeAd")) {			
			if (this.nativeAd != null) {
				// The load result is not returned by this call; it arrives later through
				// OnNativeAdRequestSucceeded or OnNativeAdRequestFailed.
				this.nativeAd.loadAd ();
			}
		}

		//Native click
		if (GUI.Button(rectangle_6, "ClickNativeAd")) {			
			if (nativeAd != null) {
				this.nativeAd.clickAction ();
			}
		}
	}

	void OnApplicationPause( bool pauseStatus )
	{
		Debug.Log("OnApplicationPause > pauseStatus : "+pauseStatus);
		// Unity passes true when the app goes to the background and false when it returns, so the
		// banner is paused on the way out and started again on the way back.
		if(pauseStatus) {
			if (this.bannerAd != null) {
				this.bannerAd.pauseBannerAd ();
			}
		}else{
			if (this.bannerAd != null) {
				this.bannerAd.startBannerAd ();
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// In Unity, Escape also reports the Android back key, so a back press shows the ending
			// ad for the ending spot key.
			DraraVoPlugin.showEndingAd (ENDING_SPOTKEY); //닫힘 팝업 or 앱 종료 팝업 출력
		}
	}

	/// <summary>
	/// Unsubscribes this scene's handlers so the ad objects stop calling into a destroyed
	/// component, stops the banner and destroys the native ad, and only then destroys the shared
	/// plugin.
	/// </summary>
	void OnDestroy()
	{
		if (this.bannerAd != null) {
			this.bannerAd.OnBannerAdReceiveSuccess -= this.OnBannerAdReceiveSuccess;
			this.bannerAd.OnBannerAdReceiveFailed -= this.OnBannerAdReceiveFailed;
			this.bannerAd.stopBannerAd ();
		}

		if (interstitialAd != null) {
			this.interstitialAd.OnInterstitialReceiveSuccess -= this.OnInterstitialReceiveSuccess;
			this.interstitialAd.OnInterstitialReceiveFailed -= this.OnInterstitialReceiveFailed;
			this.interstitialAd.OnInterstitialClosed -= this.OnInterstitialClosed;
		}

		if (this.popupAd != null) {
			this.popupAd.OnPopupAdReceiveSuccess -= this.OnPopupAdReceiveSuccess; 
			this.popupAd.OnPopupAdReceiveFailed -= this.OnPopupAdReceiveFailed; 
			this.popupAd.OnPopupAdClosed -= this.OnPopupAdClosed;
		}

		if (this.nativeAd != null) {
			this.nativeAd.OnNativeAdRequestSucceeded -= this.OnNativeAdRequestSucceeded;
			this.nativeAd.OnNativeAdRequestFailed -= this.OnNativeAdRequestFailed; 
			nativeAd.destroyAd ();
		}

		if (this.oneSpotAd != null) {
			this.oneSpotAd.OnOneSpotAdReceiveSuccess -= this.OnOnespotAdReceiveSuccess;
			this.oneSpotAd.OnOneSpotAdReceiveFailed -= this.OnOneSpotAdReceiveFailed;
			this.oneSpotAd.OnOneSpotAdClosed -= this.OnOneSpotAdClosed;
			this.oneSpotAd.OnVideoComplete -= this.OnVideoComplete;
		}

		// Runs last, after the per-ad cleanup above has made its plugin calls.
		DraraVoPlugin.destroy ();
	}

	/// <summary>
	/// This handler and the receive and close handlers after it only log. Their names must keep
	/// matching the subscriptions in makeTestView and OnDestroy.
	/// </summary>
	public void OnBannerAdReceiveSuccess(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnBannerAdReceiveSuccess event received.");
	}

	public void OnBannerAdReceiveFailed(System.Object sender, ErrorResult errorResult)
	{
		Debug.Log ("OnBannerAdReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}

	public void OnInterstitialReceiveSuccess(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnInterstitialReceiveSuccess event received.");
	}

	public void OnInterstitialReceiveFailed(System.Object sender, ErrorResult errorResult)
	{
		Debug.Log ("OnInterstitialReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}

	public void OnInterstitialClosed(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnInterstitialClosed event received.");
	}

	public void OnPopupAdReceiveSuccess(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnPopupAdReceiveSuccess event received.");
	}

	public void OnPopupAdReceiveFailed(System.Object sender, ErrorResult errorResult)
	{
		Debug.Log ("OnPopupAdReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}

	public void OnPopupAdClosed(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnPopupAdClosed event received.");
	}

	public void OnOnespotAdReceiveSuccess(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnOnespotAdReceiveSuccess event received.");
	}

	public void OnOneSpotAdReceiveFailed(System.Object sender, ErrorResult errorResult)
	{
		Debug.Log ("OnOneSpotAdReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}

	public void OnOneSpotAdClosed(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnOneSpotAdClosed event received.");
	}

	public void OnVideoComplete(System.Object sender, System.EventArgs args)
	{
		Debug.Log ("OnVideoComplete event received.");
	}

	//On Listener of "showEndingAd"
	public void mOnBtnClickListener (bool finish)
	{
		/* 엔딩광고 클릭리스너 */
		/* 메서드 인자로  종료 여부(boolean) 를 전달
		 * 닫힘 팝업 : 종료여부 false
		 * 앱 종료팝업 : 종료여부 true
		 * 
		 */ 
		Debug.Log ("mOnBtnClickListener event received : " + finish );
	}

	/// <summary>
	/// Assigned as the ending-ad shown delegate in makeTestView; it only logs.
	/// </summary>
	public void mOnEndingAdShowed()
	{
		Debug.Log ("mOnEndingAdShowed");
	}

	/// <summary>
	/// Assigned as the ending-ad failure delegate in makeTestView; it only logs.
	/// </summary>
	public void mOnEndingAdFailedToShow()
	{
		Debug.Log ("mOnEndingAdFailedToShow");
	}

	/*  Native Ad call back */
	public void OnNativeAdRequestSucceeded(System.Object sender, NativeAdModel nativeModel)
	{
		// Reports an impression right away on a successful load, calling through the field rather
		// than the sender.
		if (nativeAd != null) {
			nativeAd.impressionAction ();
		}

	}

	public void OnNativeAdRequestFailed(System.Object sender, ErrorResult errorResult)
	{
		// A failed native load only logs the code and message carried in the ErrorResult.
		Debug.Log ("OnNativeAdRequestFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}
}
