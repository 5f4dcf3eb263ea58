/*
 * Keeps an integer millisecond count that advances on each FixedTick and passes every tick on to
 * each SecondTimer it created. A shared static instance is exposed as Global. Timers stay
 * registered until RemoveTimer is called.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.QuaneRio.Heartbeat
{
	[System.Serializable]
	public class Clock : IClock , ITimerFactory<SecondTimer>
	{
		public static readonly IClock Global = new Clock();
		
		[SerializeField]
		private int current = 0;
		private List<SecondTimer> secTimers = new List<SecondTimer>(10);
		
		
		public Clock() 
		{
		}
		
		#region IClock 멤버
		
		/// <summary>
		/// Milliseconds of fixed ticks run so far.
		/// </summary>
		public int CurrentMillisecond
		{
			get { return current; }
		}
		
		public void FixedTick( float dt )
		{
			// Each dt is rounded to whole milliseconds before it is added. A 0.0166 s step adds
			// 17, so the total can drift from the sum of the raw dt values.
			current += Mathf.RoundToInt( dt * 1000f );
			for(int i = 0; i < secTimers.Count;++i )
			{
				SecondTimer timer = secTimers[i];
				// Timers receive the unrounded dt in seconds.
				timer.Tick(dt);
			}
		}
		
		#endregion
		
		#region ITimerFactory 멤버
		
		public void CreateTimer(out SecondTimer timer, bool running = false )
		{
			// Timers start paused by default, so they do not count until resumed.
			timer = new SecondTimer(this,running);
			secTimers.Add(timer);
		}
		public bool RemoveTimer(SecondTimer timer)
		{
			return secTimers.Remove(timer);
		}
		
		
		public int TimerCount {
			get {
				int c = 0;
				c += secTimers.Count;
				return c;
			}
		}
		
		
		#endregion
	}
}
