/*
 * MonoBehaviour that reads Clock.Global in Awake and can draw its millisecond count as a GUI label
 * at (20,20).
 */
using System;
using UnityEngine;

namespace Assets.QuaneRio.Heartbeat
{
	public class ClockViewer : MonoBehaviour
	{
		IClock clock;
		
		public bool show;
		
		void Awake()
		{
			clock = Clock.Global;
			
			show = UnityEngine.Application.isEditor && UnityEngine.Application.isPlaying;
			
			show = false;
					
		}
		
		void ShowClockOnGUI()
		{
			int x = 20;
			int y = 20;
			string s = String.Format("Clock : {0}", clock.CurrentMillisecond );
			GUI.Label(new Rect(x,y, 400f,20f), s );
		}
	}
}
