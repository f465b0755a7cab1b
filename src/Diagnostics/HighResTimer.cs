/*
 * Wraps the Windows performance counter to time intervals in seconds. Start and Stop record raw
 * counter values. Duration covers only the latest Start–Stop pair, while RecordedDuration adds up
 * every pair since construction or since it was last set. The constructor reads the frequency once
 * and throws Win32Exception if the counter is unavailable.
 */
using System.ComponentModel;

using System.Runtime.InteropServices;


using LorleDor.Gateway.v2;


namespace LorleDor.Diagnostics
{
    class HighResTimer
    {


        // system performance counter import...

        [DllImport("Kernel32.dll")]

        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]

        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        /// <summary>
        /// Sum of each Stop minus the Start before it, in counter ticks.
        /// </summary>
        private long recordedTicks;


        private long startTime, stopTime;

        private long freq;



        // constructor...

        public HighResTimer()

        {

            startTime = 0;

            stopTime = 0;

            freq = 0;



            // check of this machine has high performance counter

            if (!QueryPerformanceFrequency(out freq))

                throw new Win32Exception();

        }





        // start timer...

        public long Start()

        {

            QueryPerformanceCounter(out startTime);

            return startTime;

        }



        // stop the timer...

        public long Stop()

        {

            QueryPerformanceCounter(out stopTime);
            // Adds to the running total; calling Stop again without a new Start adds another
            // interval measured from the same old start.
            recordedTicks += stopTime - startTime;
            return stopTime;

        }



        // returns the duration of the timer (in seconds)

        public double Duration

        {

            get

            {

                return (double)(stopTime - startTime) / freq;

            }

        }


        public double RecordedDuration
        {
            get
            {
                return (double)recordedTicks / freq;
            }
            set
            {
                // Converts seconds to ticks: with a frequency of 10,000,000, setting 2.5 stores
                // 25,000,000, and setting 0 clears the total.
                recordedTicks = (long)(value * freq);
            }
        }

        public long Frequency
        {
            get
            {

                // Re-queries the frequency and overwrites the cached value that Duration and
                // RecordedDuration divide by.
                QueryPerformanceFrequency(out freq);

                return freq;

            }
        }
    }
}
