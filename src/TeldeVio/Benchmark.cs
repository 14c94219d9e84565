/*
 * Measures frames per second: BumpDraw counts each draw, and Update turns the draws counted over
 * each window of just over a second into a rate.
 */
using System;

namespace TeldeVio
{
	class Benchmark
	{
		public double _lastUpdateMilliseconds = 0;
		public int _drawCount = 0, _lastDrawCount = 0, _lastUpdateCount = 0;
		public double fps = 0;
	
		public void Update (TimeSpan TotalGameTime, TimeSpan ElapsedGameTime)
		{
			if (TotalGameTime.TotalMilliseconds > _lastUpdateMilliseconds + 1000)
			{
				int newUpdates = _drawCount - _lastDrawCount;       
				var totalElapsedMilliseconds = TotalGameTime.TotalMilliseconds - _lastUpdateMilliseconds;
			
				// The division is in double because the elapsed time is a double, so 90 draws over
				// 1500 ms give exactly 60.
				fps = newUpdates / totalElapsedMilliseconds * 1000;
				_lastUpdateMilliseconds = TotalGameTime.TotalMilliseconds;
				_lastDrawCount = _drawCount;
			}
		}
		
		public void BumpDraw ()
		{
			_drawCount ++;
		}
	}
}
