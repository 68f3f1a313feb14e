using System;
using UnityEngine;

public class TimerCtrl : MonoBehaviour
{
	public UILabel Labrl;

	public void Update () 
	{
		if (PP.CryTime > Time.time)
		{
			float totalSeconds = PP.CryTime - Time.time;
			Labrl.text = String.Format ("{0}:{1:00}", (int) (totalSeconds / 60f), (totalSeconds) % 60);
		}
		else
			Labrl.text = String.Empty;
		
	}
}
