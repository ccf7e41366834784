/*
 * Static handlers for store purchases and rewarded ads, called from other scripts; the component
 * itself only stays alive across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data : MonoBehaviour
{
	private void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	public static void CoinsAddition(int coins)
	{
		Debug.Log(coins + " Coins Added");
	}

	public static void GoldAddition(int coins)
	{
		Debug.Log(coins + " Gold Added");
	}

	public static void UnlockAllPurchased()
	{
		// Unlocking all also removes ads, so it gets the saved flag and banner removal too.
		RemoveAdsPurchased();
		Debug.Log("Unlock All Purchased");
	}

	public static void RemoveAdsPurchased()
	{
		PlayerPrefs.SetInt("RemoveAds", 1);
		PlayerPrefs.Save();
		AdMob.DestroyBanner();
		Debug.Log("Remove Ads Purchased");
	}

	public static void RewardedAdWatched()
	{
		Debug.Log("Reward Received");
		WatchVideoStore._instance.WatchVideoCompleted();
	}
}
