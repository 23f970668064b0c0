namespace PrisaLin
{
    /// <summary>
    /// The pausing part of TimersManager: a paused manager ticks no timer; a paused timer keeps
    /// its remaining time until it is resumed.
    /// </summary>
    public partial class TimersManager
    {
        public void Pause(TimerKey key)
        {
            var timer = this.GetTimer(key);
            if (timer != null)
            {
                timer.Stop();
            }
        }

        public void Resume(TimerKey key)
        {
            var timer = this.GetTimer(key);
            if (timer != null)
            {
                timer.Enabled = true;
            }
        }

        public void Pause()
        {
            this.IsPause = true;
        }

        public void Resume()
        {
            this.IsPause = false;
        }
    }
}
