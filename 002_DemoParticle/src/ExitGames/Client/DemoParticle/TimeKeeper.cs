/*
 * Works as an interval timer on Environment.TickCount milliseconds. ShouldExecute turns true once
 * more than Interval has passed since construction or the last Reset, or when it is forced true.
 * Reset clears both.
 */
using System;

namespace ExitGames.Client.DemoParticle
{
    public class TimeKeeper
    {
        bool shouldExecute;
        int lastExecutionTime = Environment.TickCount;

        public TimeKeeper(int interval)
        {
            IsEnabled = true;
            Interval = interval;
        }

        public int Interval { get; set; }
        
        public bool IsEnabled { get; set; }
        
        public bool ShouldExecute
        {
            get
            {
                // Setting ShouldExecute false does not hide elapsed time; only Reset restarts the
                // count. IsEnabled false blocks both causes.
                return IsEnabled && (shouldExecute || Environment.TickCount - lastExecutionTime > Interval);
            }
            set
            {
                shouldExecute = value;
            }
        }

        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = Environment.TickCount;
        }
    }
}
