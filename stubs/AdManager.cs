//Stand-in for the ad service: no ad network. Writes a line for each interstitial and counts them.
using UnityEngine;

public class AdManager
{
	public static AdManager AdInstance = new AdManager();	//The one ad manager
	public int interstitialsShown;		//Interstitials shown so far

	public void ShowInterstitial()
	{
		interstitialsShown++;
		Debug.Log("ad: interstitial " + interstitialsShown);
	}
}
