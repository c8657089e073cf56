/*
 * Launch scene that records the run date in PlayerPrefs, waits one second and then loads the scene
 * at build index 1, while keeping the screen in whichever landscape orientation the device is
 * held.
 */
using UnityEngine;
using System.Collections;
using System;

public class Bootstrap : MonoBehaviour
{
	private bool licenseCheck_;

	/// <summary>
	/// Chooses which of two links didSelectSplash opens.
	/// </summary>
	private bool IS_FREE_VERSION = true;//this flag controls both free or paid version

	private bool isGenuine_ = true;

	void Awake()
	{
	}//Awake


	void Start ()
	{
		// More than one finger on the screen at start passes forceAd as true.
		StartCoroutine(startApp(Input.touchCount > 1 ? true : false));
	}

	void FixedUpdate()
	{
		// Only the two landscape readings are followed; portrait or face-up readings leave the
		// screen orientation as it is.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft) Screen.orientation = ScreenOrientation.LandscapeLeft;
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight) Screen.orientation = ScreenOrientation.LandscapeRight;
	}

	private IEnumerator startApp(bool forceAd)
	{
		DateTime now = DateTime.UtcNow;
		
		// Written with ToShortDateString and read back with DateTime.Parse, so both use the
		// current culture's date format.
		DateTime last = DateTime.Parse(PlayerPrefs.GetString("last_run_date", "1/1/2011"));
		
		TimeSpan span = new TimeSpan(now.Ticks - last.Ticks);
		
		bool normal = false;
		
		// Normal ad display
		if (normal) //FLAG FOR AD INSERTION
		{
			if (forceAd || span.TotalDays >= 7)
			{
				 
					string url;
				
	                  if (IS_FREE_VERSION){
	                     url = "http://www.seltadex.example/mobile/ads/universalpranayama/pc/pclite.jpg";
					  }else{
						 url = "http://www.seltadex.example/mobile/ads/universalpranayama/pc/pcpaid.jpg";
					  }
	                  if (url.Length > 0)
	                  {
	                     WWW www = new WWW(url);
	                     yield return www;
	                     if (!www.text.Contains("<html>"))
	                     {
	                        gameObject.renderer.material.mainTexture = www.texture;
	                        yield return new WaitForSeconds(2f);
	                     }
	                  }
			}//proceed if forced or at most once per 7 days
		}

		
		PlayerPrefs.SetString("last_run_date", now.ToShortDateString());
		
		yield return new WaitForSeconds(1f);
		
		Application.LoadLevel(1);
		
		yield return 0;
	}

    public void didSelectSplash()
    {
    	if(IS_FREE_VERSION){
        	Application.OpenURL("http://Ez.com/we8d");
        }else{
        	Application.OpenURL("http://Ez.com/mx7x");
        }
	}

}
