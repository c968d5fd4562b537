/*
 * Initializes the Immersv SDK on start, then loads one placement's ad, sets GameControl's ready
 * flag when it loads, and clears the flag and reloads after each completed view.
 */
using UnityEngine;
using Immersv;

public class ImmersvAdShow : MonoBehaviour {

	private const string APP_ID = "YOUR_IMMERSV_APP_ID";
	private const string PLACEMENT_ID = "YOUR_IMMERSV_PLACEMENT_ID";
	public int Coins;
	public MoveController playerMoveController;

	void Start () {
		
		Immersv.ImmersvSDK.OnInitSuccess += () => {
			print("Init Success");

			Immersv.ImmersvSDK.Ads.OnAdReady += () => {
				GameControl.control.ReadyToShowAd = true;
			};

			Immersv.ImmersvSDK.Ads.OnAdComplete += (Immersv.AdViewResult adViewResult) => {
				// The flag is cleared so no ad is offered until the next load reports ready.
				GameControl.control.ReadyToShowAd = false;
				Immersv.ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
			};

			Immersv.ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
		};

		Immersv.ImmersvSDK.Init(APP_ID);
	}
}
