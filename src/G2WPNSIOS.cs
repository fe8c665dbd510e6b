using System;
using UnityEngine;
#if UNITY_IPHONE
using UnityEngine.iOS;
#endif

public class G2WPNSIOS : MonoBehaviour
{
#if UNITY_IPHONE
	string message;
	string open_url;

    public void PNSNotificationIOS()
    {
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			RALVENIXGameConstants.isPNSShown = false;
            PlayerPrefs.Save();
            return;
		}
        message = UnityEngine.iOS.NotificationServices.localNotifications[0].alertBody;
			
        if(RALVENIXGameConstants.Environment.ToLower().Equals("development"))
        	open_url = RALVENIXGameConstants.AppScreenPNSiOSs;
       	else
        	open_url = RALVENIXGameConstants.AppScreenPNSiOSp;

        GAHelper.LogEvent("App Open PNS","TAPPED");

        if(!string.IsNullOrEmpty(open_url) && !RALVENIXGameConstants.isPNSURLOpened)
        {
            RALVENIXGameConstants.isPNSURLOpened = true;
            Application.OpenURL(open_url);
        }
       	
        RALVENIXGameConstants.isPNSShown = false;
        
	}
#endif
}
