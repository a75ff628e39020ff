/*
 * Draws two immediate-mode buttons that each schedule a notification through the
 * NotificationsManager singleton, fifteen or thirty seconds after the click.
 */
using UnityEngine;

using System;
using UnityEngine;

public class NotTest : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI() {
        // GUI.Button returns true only for the click, so each press schedules one event.
        if (GUI.Button(new Rect(10, 10, 50, 50), "note")) {
            
            NotificationsManager.GetInstance().ScheduleEventAt(
                    NotificationsManager.NotificationEvent.LOTTERY_READY, DateTime.Now.AddSeconds(15));
        }
        // Placed 60 pixels right of the first button, leaving a 10-pixel gap.
        if (GUI.Button(new Rect(10+60, 10, 50, 50), "clear")) {
            NotificationsManager.GetInstance().ScheduleEventAt(
                    NotificationsManager.NotificationEvent.FIRST_EVENT, DateTime.Now.AddSeconds(30));
        }
    }
}
