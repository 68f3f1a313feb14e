/*
 * Shows the time left until PP.CryTime as minutes:seconds, so 75 seconds shows as 1:15, and blank
 * after it passes.
 */
using System;
using UnityEngine;

public class TimerCtrl : MonoBehaviour
{
	public UILabel Label;

	public void Update () 
	{
		if (PP.CryTime > Time.time)
		{
			float totalSeconds = PP.CryTime - Time.time;
			Label.text = String.Format ("{0}:{1:00}", (int) (totalSeconds / 60f), (totalSeconds) % 60);
		}
		else
			Label.text = String.Empty;
		
	}
}
