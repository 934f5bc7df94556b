/*
 * Drives a callback from a Windows Forms timer, passing the frame index and the frame total, and
 * stops once the callback returns false or the final frame has run.
 */
using System;
using System.Windows.Forms;

namespace WebSailing { 
    public static class Animator
    {
        public static void Animate(int interval, int frequency, Func<int, int, bool> callback)
        {
            var timer = new Timer();
            timer.Interval = interval;
            var frame = 0;
            timer.Tick += (sender, e) =>
            {
                if (callback(frame, frequency) == false || frame >= frequency)
                {
                    timer.Stop();
                }
                frame++;
            };
            timer.Start();
        }

        public static void Animate(int duration , Func<int, int, bool> callback)
        {
            if(duration < 25)
            {
                duration = 25;
            }
            // Ticks every 25 ms, so a duration of 100 gives a total of 4 and frames 0 to 4 run;
            // the clamp keeps the total at least 1.
            Animate(25, duration / 25, callback);
        }
    }
}
