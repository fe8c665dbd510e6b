/*
 * Registers the device with Google Cloud Messaging, reports the registration id to a server, and
 * opens a URL carried by a tapped notification. Start asks for registration. The success event
 * builds a query string in regURL and starts RegDeviceForPush, which sends it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Prime31;

public class G2WPNSAndroid : MonoBehaviour
{
    /// <summary>
    /// Read once when the component is created, so a later change to PNSID is not seen.
    /// </summary>
    string pnsID = RALVENIXGameConstants.PNSID;
    const string host = "androidpns.ralnovan.example/android_devices/add";
    const string pnsEnvironment = "production";
    const string pnsAppVersion = "1.1";
    string regURL;
    string message = string.Empty;
	
    
    void Start()
    {
    
        GoogleCloudMessaging.checkForNotifications();
        GoogleCloudMessaging.register("YOUR_GCM_SENDER_ID");
    }

    void OnEnable()
    {
        GoogleCloudMessagingManager.registrationSucceededEvent += onRegistrationReceived;
        GoogleCloudMessagingManager.notificationReceivedEvent += onNotificationReceived;
        GoogleCloudMessagingManager.registrationFailedEvent += onRegFailed;

        
    }
    
    void OnDisable()
    {
       
        GoogleCloudMessagingManager.notificationReceivedEvent -= onNotificationReceived;
        GoogleCloudMessagingManager.registrationSucceededEvent -= onRegistrationReceived;
        GoogleCloudMessagingManager.registrationFailedEvent -= onRegFailed;
    }
    // Each handler is taken off before it is added again, so it stays attached once.
    void OnApplicationFocus(bool focus)
    {
        if(!focus)
        {
            GoogleCloudMessagingManager.registrationSucceededEvent -= onRegistrationReceived;
            GoogleCloudMessagingManager.notificationReceivedEvent -= onNotificationReceived;
            GoogleCloudMessagingManager.registrationFailedEvent -= onRegFailed;
            GoogleCloudMessagingManager.registrationSucceededEvent += onRegistrationReceived;
            GoogleCloudMessagingManager.notificationReceivedEvent += onNotificationReceived;
            GoogleCloudMessagingManager.registrationFailedEvent += onRegFailed;
        }
    }
    void onNotificationReceived( Dictionary<string,object> jsonDict)
    {
        // The payload must contain badge, message and open_url. A missing key throws from the
        // dictionary indexer, and a badge that is not an integer throws from Int32.Parse.
        GAHelper.LogEvent("App Open PNS", "Tapped");
        Debug.Log("JSONDict: "+jsonDict);
        //Sample JSON : {"badge":1,"message":"Hello there!","open_url":"http://www.google.com"}
        int badge = Int32.Parse(jsonDict["badge"].ToString());
        message = jsonDict["message"].ToString();
        string open_url = jsonDict["open_url"].ToString();

        Debug.Log("Badge: " + badge + " URL: " + open_url);
       
        // Because isPNSURLOpened is set before opening, only one notification URL opens while that
        // flag stays true.
        if(!string.IsNullOrEmpty(open_url) && !RALVENIXGameConstants.isPNSURLOpened)
        {
            RALVENIXGameConstants.isPNSURLOpened = true;
            Application.OpenURL(open_url);
        }

   
    }

 

    void onRegistrationReceived( string regID )
    {
        Debug.Log("Registration Recieved " + regID);
        StringBuilder sb = new StringBuilder();
        // Each value is URL-escaped before it goes into the query. The query starts with ? so it
        // can be appended straight after the host.
        sb.AppendFormat("?registration_id={0}", WWW.EscapeURL(regID));
        sb.AppendFormat("&app_id={0}", WWW.EscapeURL(pnsID));
        sb.AppendFormat("&app_version={0}", WWW.EscapeURL(pnsAppVersion));
        sb.AppendFormat("&apns_env={0}", WWW.EscapeURL(pnsEnvironment));

        regURL = sb.ToString();

        StartCoroutine(RegDeviceForPush());
    }

    void onRegFailed(string error)
    {
        Debug.Log("Register Failed: " + error);
    }

    IEnumerator RegDeviceForPush()
    {
        // The same query is sent both in the URL and, as UTF-8 bytes, as the body. Passing a body
        // makes WWW send a POST.
        WWW w = new WWW("http://" + host + regURL, Encoding.UTF8.GetBytes(regURL));
        yield return w;

        Debug.Log("Credentials: " + regURL + " ");
    }

}
