namespace Assets.Game.UI.Scenes
{
    /// <summary>
    /// Maps scene loading onto a part [from, to] of the loading bar. Every scene goes through
    /// phaseCount phases (load, then activate), and all scenes finish a phase before the next phase
    /// starts, so step (phase, scene) is number phase * sceneCount + scene. Within a step the bar
    /// creeps toward the step's end as frames pass, never reaching it.
    /// </summary>
    public class ProgressCalculator
    {
        readonly int sceneCount;
        readonly int phaseCount;
        readonly float from;
        readonly float to;

        /// <summary>
        /// After this many frames a step is half done.
        /// </summary>
        const float HalfStepFrames = 10f;

        public ProgressCalculator(int sceneCount, int phaseCount, float from, float to)
        {
            this.sceneCount = sceneCount;
            this.phaseCount = phaseCount;
            this.from = from;
            this.to = to;
        }

        public float Calc(int sceneIdx, int phaseIdx, int framecount)
        {
            int steps = sceneCount * phaseCount;
            if (steps <= 0)
            {
                return to;
            }

            float stepSize = (to - from) / steps;
            int step = phaseIdx * sceneCount + sceneIdx;
            float inStep = framecount / (framecount + HalfStepFrames);
            return from + (step + inStep) * stepSize;
        }
    }
}
