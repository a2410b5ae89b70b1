/*
 * Schedules an iOS local notification with a fixed text that fires ten seconds after CreateNotifi
 * is called.
 */
using UnityEngine;

public class CreateLocalnotifi : MonoBehaviour {

public void CreateNotifi()
    {

    
	LocalPushNotification.LocalNotificationiOSWithText("lol", System.DateTime.Now.AddSeconds(10));
}

}
