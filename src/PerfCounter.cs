/*
 * Times an interval with the Windows high-resolution performance counter, read through Kernel32
 * P/Invoke. Start stores the tick count. Finish divides the tick difference by the counter
 * frequency, so Start must run first.
 */
using System.Runtime.InteropServices;

namespace MelvoVex.LaMP
{
	public struct PerfCounter
	{
        private long _start;

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(ref long performanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(ref long frequency);

        public void Start()
        {
            _start = 0;
            QueryPerformanceCounter(ref _start);
        }

        public float Finish()
        {
            long finish = 0;
            QueryPerformanceCounter(ref finish);
            long freq = 0;
            QueryPerformanceFrequency(ref freq);
            // A difference of 1500 ticks at a frequency of 1000 per second gives 1.5 seconds.
            return (float) (finish - _start)/(float) freq;
        }
	}
}
